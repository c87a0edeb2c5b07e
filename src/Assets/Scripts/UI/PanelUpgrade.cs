/*
 * Shows the selected car's stat bars and stored counts on the upgrade screen. OnEnable reads the
 * car and sets bar targets through UpdateStats. It then drops the bars to 0.1 so Update eases them
 * up. BuyUpgradeButton calls UpdateStats after each purchase to retarget them.
 */
using UnityEngine;

public class PanelUpgrade : SingletonBehaviour<PanelUpgrade>
{
	public UILabel nukes, nitros, score;
	public UISprite braking, handling, speed;
	public UISprite brakingU, handlingU, speedU;

	int currentCar;

	float speed_, handling_, braking_;

	void OnEnable ()
	{
		currentCar = PlayerPrefs.GetInt ("car", 0);

		UpdateStats (); 

		speed.fillAmount = 0.1f;
		handling.fillAmount = 0.1f;
		braking.fillAmount = 0.1f;

	}

	void Update ()
	{

		speed.fillAmount = Mathf.Lerp (speed.fillAmount, speed_, Time.deltaTime * 10f);
		handling.fillAmount = Mathf.Lerp (handling.fillAmount, handling_, Time.deltaTime * 10f);
		braking.fillAmount = Mathf.Lerp (braking.fillAmount, braking_, Time.deltaTime * 10f);

	}

	/// <summary>
	/// Uses the car read at the last OnEnable; each upgrade level adds 0.05, so car 0 speed at
	/// level 2 targets 0.4 against a 0.5 limit.
	/// </summary>
	public void UpdateStats ()
	{

		nukes.text = (PlayerPrefs.GetInt ("nu", 0).ToString ());
		nitros.text = (PlayerPrefs.GetInt ("ni", 0).ToString ());
		score.text = (PlayerPrefs.GetInt ("tg", 0).ToString ());	

		if (currentCar == 0) {
			speed_ = 0.3f;
			handling_ = 0.25f;
			braking_ = 0.4f;
		} else if (currentCar == 1) {
			speed_ = 0.5f;
			handling_ = 0.43f;
			braking_ = 0.52f;
		}
		
		else if (currentCar == 2) {
			speed_ = 0.7f;
			handling_ = 0.61f;
			braking_ = 0.7f;
		} else if (currentCar == 3) {
			speed_ = 0.8f;
			handling_ = 0.75f;
			braking_ = 0.8f;
		}

		speedU.fillAmount = speed_ + 0.2f;
		handlingU.fillAmount = handling_ + 0.2f;
		brakingU.fillAmount = braking_ + 0.2f;

		speed_ += 0.05f * PlayerPrefs.GetInt ("c_us" + currentCar, 0);
		handling_ += 0.05f * PlayerPrefs.GetInt ("c_uh" + currentCar, 0);
		braking_ += 0.05f * PlayerPrefs.GetInt ("c_ub" + currentCar, 0);
	}
}
