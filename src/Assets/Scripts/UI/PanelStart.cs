/*
 * Runs the car selection screen. ChangeCar shows one car model and redraws hearts and stat bars.
 * If the car is unlocked, it stores it as the selection and offers Start and Upgrade; otherwise it
 * offers Buy at the car's price. UnlockCar spends 'tg' to set the car's unlock flag, then
 * re-enters ChangeCar and OnEnable. Update spins the models and eases the stat bars toward targets
 * set in UpdateStats.
 */
using UnityEngine;

public class PanelStart : SingletonBehaviour<PanelStart>
{
	public Transform carsAnchor;
	public GameObject[] cars;
	public GameObject carCamera;

	public UISprite braking, handling, speed;
	public UISprite brakingU, handlingU, speedU;

	public UILabel nukes, nitros, score;

	public GameObject buyButton;
	public UILabel carPrizeOnButton;

	public UIButton upgradeButton, startButton;

	float speed_, handling_, braking_;

	public int currentCar;

	public GameObject[] hearts;

	public int[] carPrizes;

	void OnEnable ()
	{
		currentCar = PlayerPrefs.GetInt ("car", 0);
		ChangeCar (currentCar);
		carsAnchor.gameObject.SetActive (true);

		nukes.text = (PlayerPrefs.GetInt ("nu", 0).ToString ());
		nitros.text = (PlayerPrefs.GetInt ("ni", 0).ToString ());
		score.text = (PlayerPrefs.GetInt ("tg", 0).ToString ());		
	}

	void OnDisable ()
	{
		if (carsAnchor != null)
			carsAnchor.gameObject.SetActive (false);
	}

	public void UnlockCar ()
	{
		if (PlayerPrefs.GetInt ("tg", 0) >= carPrizes [currentCar]) {
			PlayerPrefs.SetInt ("tg", PlayerPrefs.GetInt ("tg", 0) - carPrizes [currentCar]);
			// A 'c_u' flag of 1 is what ChangeCar treats as unlocked.
			PlayerPrefs.SetInt ("c_u" + currentCar.ToString (), 1);
			ChangeCar (currentCar);
			// OnEnable re-reads 'car', which ChangeCar has just set to this now-unlocked car, and
			// refreshes the labels.
			OnEnable ();	
		} else
			PanelSwitcher.instance.noCashPanel.SetActive (true);
	}

	public void ChangeCar (int n)
	{
		// n is reduced by GnatMisc.mod against the car count before it indexes cars and carPrizes.
		n = GnatMisc.mod (n, cars.Length);
				
		for (int i=0; i < cars.Length; i++) {
			cars [i].SetActive (n == i);
		}
		
		
		currentCar = n;

		UpdateHearts ();


		UpdateStats ();
		
		
		// Only unlocked cars are saved as 'car', so play and the upgrade panel use the last
		// unlocked car viewed.
		if (PlayerPrefs.GetInt ("c_u" + currentCar.ToString (), 0) == 1) {
			
			
			PlayerPrefs.SetInt ("car", currentCar);
			buyButton.SetActive (false);
			startButton.gameObject.SetActive (true);
			upgradeButton.isEnabled = true;
		} else {
			upgradeButton.isEnabled = false;
			buyButton.SetActive (true);
			startButton.gameObject.SetActive (false);
			carPrizeOnButton.text = carPrizes [currentCar].ToString ();
		}
	}

	void UpdateHearts ()
	{
	
		// Needs at least five hearts; car 0 shows two and car 3 shows five.
		for (int i=0; i < 5; i++) {
			hearts [i].SetActive (false);
		}
	
		for (int i=0; i < currentCar + 2; i++) {
			hearts [i].SetActive (true);
		}

	}

	public void NextCar ()
	{
		ChangeCar (currentCar + 1);
	}

	public void PrevCar ()
	{
		ChangeCar (currentCar - 1);
	}

	void Update ()
	{
		carsAnchor.Rotate (Vector3.up, 0.25f);

		speed.fillAmount = Mathf.Lerp (speed.fillAmount, speed_, Time.deltaTime * 10f);
		handling.fillAmount = Mathf.Lerp (handling.fillAmount, handling_, Time.deltaTime * 10f);
		braking.fillAmount = Mathf.Lerp (braking.fillAmount, braking_, Time.deltaTime * 10f);
	}

	void UpdateStats ()
	{
		// Starting every bar at 0.1 makes Update animate it up to the new target.
		speed.fillAmount = 0.1f;
		handling.fillAmount = 0.1f;
		braking.fillAmount = 0.1f;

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
		

		// The limit bars show base plus 0.2, the most that four upgrade levels at 0.05 each can
		// add: car 1 speed at level 3 fills 0.65 of a 0.7 limit.
		speedU.fillAmount = speed_ + 0.2f;
		handlingU.fillAmount = handling_ + 0.2f;
		brakingU.fillAmount = braking_ + 0.2f;

		speed_ += 0.05f * PlayerPrefs.GetInt ("c_us" + currentCar, 0);
		handling_ += 0.05f * PlayerPrefs.GetInt ("c_uh" + currentCar, 0);
		braking_ += 0.05f * PlayerPrefs.GetInt ("c_ub" + currentCar, 0);
	}
}
