/*
 * Drives the in-race HUD from GameManager and BonusManager state. Start shows the icon for the
 * current bonus, applies the stored sound setting to every UIPlaySound under the root, and hides
 * hearts the car does not have. Update refreshes one group of widgets per frame in a five-step
 * cycle. Every frame it also eases the bonus slider toward its charge, unless PowerupIconBlow,
 * started by UpdatePowerupIcon, is flashing it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HUD : SingletonBehaviour<HUD>
{

	public UIButton lifebutton, nitrobutton, nukebutton;
	public UIPanel hud, pause;
	public GameObject doublePoints;
	public UILabel gold;
	public UISprite speedArrow;
	public UISprite[] hearts, heartsOn;
	public UILabel score, time, nukes, nitros, lives;

	public UIButton turbo;
	public UISprite bonusPowerSlider;
	public UILabel reviveText;
	public GameObject reviveButton;
	public UISprite life, nuke, nitro;

	bool powerupResetting;

	public UIPlaySound[] uiPlaySounds;

	void SetSpeed(float normalizedSpeed)
	{
		Vector3 temp = speedArrow.transform.localRotation.eulerAngles;
		// Maps speed 0 to 50 degrees and 1 to -220, so the arrow sweeps 270 degrees; speed 0.5
		// gives -85.
		temp.z = -270*normalizedSpeed + 50;

		speedArrow.transform.localRotation = Quaternion.Euler (temp);
	}

	void Start ()
	{
		uiPlaySounds = transform.root.GetComponentsInChildren<UIPlaySound> (true);

		life.gameObject.SetActive (false);
		nuke.gameObject.SetActive (false);
		nitro.gameObject.SetActive (false);

		if (BonusManager.instance.currentBonus == 0)
			life.gameObject.SetActive (true);
		if (BonusManager.instance.currentBonus == 1)
			nuke.gameObject.SetActive (true);
		if (BonusManager.instance.currentBonus == 2)
			nitro.gameObject.SetActive (true);

		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			foreach (UIPlaySound t in uiPlaySounds)
				t.volume = 1;
		} else {
			foreach (UIPlaySound t in uiPlaySounds)
				t.volume = 0;
		}

		// Keeps hearts 0 to carIndex+1: carIndex 0 hides indices 4, 3 and 2, leaving two.
		for (int i = 4; i > GameManager.instance.carIndex + 1; i--) {
			hearts [i].gameObject.SetActive (false);
		}
	}

	void OnDisable ()
	{
		
	}

	public void UpdatePowerupIcon ()
	{
		StartCoroutine (PowerupIconBlow ());
	}

	/// <summary>
	/// Flashes the slider and bonus icons ten times at 0.1 s intervals with the slider held full.
	/// It then hides the icons for 0.185 s and shows the one for whatever bonus is current by then.
	/// </summary>
	IEnumerator PowerupIconBlow ()
	{
		bonusPowerSlider.fillAmount = 1;

		// Stops Update's Lerp from pulling the fill back toward the charge during the flash.
		powerupResetting = true;
		Color c;
		for (int i = 0; i < 10; i++) {
			if (i % 2 == 0)
				c = new Color (0f, 255f, 000f);
			else
				c = new Color (255f, 255f, 255f);
			bonusPowerSlider.color = c;
			life.color = c;
			nuke.color = c;
			nitro.color = c;
			yield return new WaitForSeconds (0.1f);
		}

		life.gameObject.SetActive (false);
		nuke.gameObject.SetActive (false);
		nitro.gameObject.SetActive (false);
		powerupResetting = false;
		yield return new WaitForSeconds (0.185f);

		if (BonusManager.instance.currentBonus == 0)
			life.gameObject.SetActive (true);
		if (BonusManager.instance.currentBonus == 1)
			nuke.gameObject.SetActive (true);
		if (BonusManager.instance.currentBonus == 2)
			nitro.gameObject.SetActive (true);
	}

	/// <summary>
	/// Step counter for Update's cycle; each widget group is refreshed every fifth frame.
	/// </summary>
	int pass;

	// Update is called once per frame
	void Update ()
	{		
		if (pass == 0) {
			if (GameManager.instance.oppositeLane && GameManager.instance.playerHP > 0)
				doublePoints.SetActive (true);
			else
				doublePoints.SetActive (false);
			pass = 1;
		} else if (pass == 1) {

			SetSpeed (GameManager.instance.playerCarBehaviour.speed / 60f);
			// HP scales to five hearts rounded up: HP 0.3 gives 2, and any HP above 0 lights at
			// least one.
			int heartsnumber = Mathf.CeilToInt (GameManager.instance.playerHP * 5);
			for (int i=0; i < GameManager.instance.carIndex + 2; i++) {
			
				heartsOn [i].gameObject.SetActive (i < heartsnumber);
			}

			pass = 2;

		} else if (pass == 2) {
			nitros.text = BonusManager.instance.nitrosNumber.ToString ();
			nukes.text = BonusManager.instance.nukesNumber.ToString ();
			score.text = GameManager.instance.score.ToString ();
			pass = 3;
		} else if (pass == 3) {

			// Revive is offered only when dead with lives left; nuke and nitro only while alive
			// with stock.
			lifebutton.isEnabled = BonusManager.instance.livesNumber > 0 && GameManager.instance.playerHP <= 0;
			nukebutton.isEnabled = BonusManager.instance.nukesNumber > 0 && GameManager.instance.playerHP > 0;
			nitrobutton.isEnabled = BonusManager.instance.nitrosNumber > 0 && GameManager.instance.playerHP > 0;


			pass = 4;
		} else if (pass == 4) {
			gold.text = GameManager.instance.coins.ToString ();
			lives.text = GameManager.instance.livesCount.ToString ();
			pass = 0;
		}
	
		// Each frame closes a deltaTime*10 share of the gap, about one sixth at 60 fps.
		if (!powerupResetting)
			bonusPowerSlider.fillAmount = Mathf.Lerp (bonusPowerSlider.fillAmount, BonusManager.instance.bonusPowerCharge, Time.deltaTime * 10f);
	}
}
