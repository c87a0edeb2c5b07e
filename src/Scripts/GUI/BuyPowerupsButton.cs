/*
 * On press, opens the panel named "powerup" through the panel switcher.
 */
using UnityEngine;

public class BuyPowerupsButton : MonoBehaviour
{
    private void OnPress(bool isDown)
    {
        if (isDown) {
            SingletonBehaviour<PanelSwitcher>.instance.ShowPanel("powerup");
        }
    }
}
