/*
 * Mirrors the stored 'nu', 'ni' and 'tg' counts into its labels every frame while active.
 */
using UnityEngine;

public class PanelPowerup : SingletonBehaviour<PanelPowerup>
{
	int currentCar;

	public UILabel nukes, nitros, score;

	void Update ()
	{
		nukes.text = PlayerPrefs.GetInt ("nu", 0).ToString ();
		nitros.text = PlayerPrefs.GetInt ("ni", 0).ToString ();
		score.text = PlayerPrefs.GetInt ("tg", 0).ToString ();
	}
}
