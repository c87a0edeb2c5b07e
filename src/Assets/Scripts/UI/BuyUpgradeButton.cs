/*
 * Lets the player buy one level of a car upgrade on press. OnEnable reads the selected car's three
 * upgrade levels from PlayerPrefs and prices the chosen type. OnPress checks the 'tg' balance and
 * the level cap, writes the new level and deducts the cost. It then calls OnEnable again so the
 * cached levels, price and label match what was saved, and has PanelUpgrade redraw its bars.
 */
using UnityEngine;

public class BuyUpgradeButton : MonoBehaviour
{

	public enum UpgradeType {speed, handling, braking}

	public UpgradeType upgradeType;
	public UILabel costText;

	public UISprite monetkaIcon;
	int cost;
	/// <summary>
	/// Cached copies of the stored levels; OnPress adds one to these, so OnEnable must refresh them
	/// after each purchase.
	/// </summary>
	int speedlevel, brakelevel, handlinglevel;


	// Use this for initialization
	void OnEnable ()
	{
		speedlevel = PlayerPrefs.GetInt ("c_us" + PlayerPrefs.GetInt ("car").ToString (), 0);
		brakelevel = PlayerPrefs.GetInt ("c_ub" + PlayerPrefs.GetInt ("car").ToString (), 0);
		handlinglevel = PlayerPrefs.GetInt ("c_uh" + PlayerPrefs.GetInt ("car").ToString (), 0);

		// Price rises 500 per level: level 0 costs 500, level 3 costs 2000, and level 4 gives
		// 2500, the value treated as maxed below.
		if (upgradeType == UpgradeType.braking) {
			cost = PlayerPrefs.GetInt ("c_ub" + PlayerPrefs.GetInt ("car").ToString ()) * 500 + 500;
		} else if (upgradeType == UpgradeType.handling) {
			cost = PlayerPrefs.GetInt ("c_uh" + PlayerPrefs.GetInt ("car").ToString ()) * 500 + 500;
		}  else if (upgradeType == UpgradeType.speed) {
			cost = PlayerPrefs.GetInt ("c_us" + PlayerPrefs.GetInt ("car").ToString ()) * 500 + 500;
		}

		costText.text = (cost < 2500) ? cost.ToString() : "   maxed";	

		// 2500 is reached only at level 4, so the coin icon hides exactly when the label reads
		// maxed.
		if (cost == 2500)
			monetkaIcon.gameObject.SetActive (false);
		else
			monetkaIcon.gameObject.SetActive (true);

	}
	void OnPress (bool isDown)
	{
		if (isDown) {
			// A level is bought only while the stored level is below 4 and 'tg' covers the cost;
			// the clamp keeps the written level within 0 to 4.
			if (upgradeType == UpgradeType.speed && PlayerPrefs.GetInt ("tg") >= cost
			&& PlayerPrefs.GetInt ("c_us" + PlayerPrefs.GetInt ("car").ToString ()) <= 3){
					
				PlayerPrefs.SetInt ("c_us" + PlayerPrefs.GetInt ("car"), Mathf.Clamp (speedlevel + 1, 0, 4));
				PanelUpgrade.instance.UpdateStats ();
				PlayerPrefs.SetInt ("tg", PlayerPrefs.GetInt ("tg") - cost);

			} else if (upgradeType == UpgradeType.braking && PlayerPrefs.GetInt ("tg") >= cost
			&& PlayerPrefs.GetInt ("c_ub" + PlayerPrefs.GetInt ("car").ToString ()) <= 3){
					
				PlayerPrefs.SetInt ("c_ub" + PlayerPrefs.GetInt ("car"), Mathf.Clamp (brakelevel + 1, 0, 4));
				PanelUpgrade.instance.UpdateStats ();
				PlayerPrefs.SetInt ("tg", PlayerPrefs.GetInt ("tg") - cost);

			} else if (upgradeType == UpgradeType.handling && PlayerPrefs.GetInt ("tg") >= cost
			&& PlayerPrefs.GetInt ("c_uh" + PlayerPrefs.GetInt ("car").ToString ()) <= 3){
					
				PlayerPrefs.SetInt ("c_uh" + PlayerPrefs.GetInt ("car"), Mathf.Clamp (handlinglevel + 1, 0, 4));
				PanelUpgrade.instance.UpdateStats ();
				PlayerPrefs.SetInt ("tg", PlayerPrefs.GetInt ("tg") - cost);

			} else if(PlayerPrefs.GetInt ("tg") < cost && cost != 2500)
				PanelSwitcher.instance.noCashPanel.SetActive(true);

			OnEnable ();
			PanelUpgrade.instance.UpdateStats ();
		}
	}
}
