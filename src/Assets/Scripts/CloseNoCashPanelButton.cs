/*
 * On press, hides the no-cash panel that BuyBonus opens when the balance is too low.
 */
using UnityEngine;

public class CloseNoCashPanelButton : MonoBehaviour
{
    private void OnPress(bool isDown)
    {
        if (isDown) {
            SingletonBehaviour<PanelSwitcher>.instance.noCashPanel.SetActive(false);
        }
    }
}
