/*
 * On press, if the stored "tg" balance covers the selected powerup's price, this adds one to that
 * powerup's stored count ("li", "nu" or "ni") and subtracts the price; otherwise it opens the
 * no-cash panel.
 */
using UnityEngine;

public class BuyBonus : MonoBehaviour
{
    public enum Powerup { nitro, life, nuke }
    public Powerup powerup = Powerup.nitro;
    public int lifePrice = 2000;
    public int nitroPrice = 2000;
    public int nukePrice = 2000;

    private void OnPress(bool isDown)
    {
        if (isDown) {
            // Only one branch runs per press, and only the branch for the selected powerup can
            // succeed. For example, a balance of 1999 against the default price of 2000 falls
            // through to the final else and shows the panel.
            if (powerup == Powerup.life && PlayerPrefs.GetInt("tg", 0) >= lifePrice) { // life
                PlayerPrefs.SetInt("li", PlayerPrefs.GetInt("li", 0) + 1);
                PlayerPrefs.SetInt("tg", PlayerPrefs.GetInt("tg", 0) - lifePrice);
            }
            else if (powerup == Powerup.nuke && PlayerPrefs.GetInt("tg", 0) >= nukePrice) { // nuke
                PlayerPrefs.SetInt("nu", PlayerPrefs.GetInt("nu", 0) + 1);
                PlayerPrefs.SetInt("tg", PlayerPrefs.GetInt("tg", 0) - nukePrice);
            }
            else if (powerup == Powerup.nitro && PlayerPrefs.GetInt("tg", 0) >= nitroPrice) { // nitro
                PlayerPrefs.SetInt("ni", PlayerPrefs.GetInt("ni", 0) + 1);
                PlayerPrefs.SetInt("tg", PlayerPrefs.GetInt("tg", 0) - nitroPrice);
            }
            else { // no coins
                SingletonBehaviour<PanelSwitcher>.instance.noCashPanel.SetActive(true);
            }
        }
    }
}
