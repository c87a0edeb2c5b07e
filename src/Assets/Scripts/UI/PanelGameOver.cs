/*
 * Fills the game-over panel. On each enable it counts the game, shows the cash offer on every
 * third one, applies the sound setting, and shows the 'hsc', 'lsc' and 'lg' values. The 'nu', 'ni'
 * and 'tg' values refresh every frame.
 */
using UnityEngine;

public class PanelGameOver : MonoBehaviour
{
	public UILabel hiscore, currscore, cash, nukes, nitros, score;
	public GameObject watchForCash;

	UIPlaySound[] uiPlaySounds;

	void OnEnable ()
	{
		// The -1 default makes the first game 0, so the offer shows on games 0, 3, 6 and so on.
		PlayerPrefs.SetInt ("gamenumber", PlayerPrefs.GetInt ("gamenumber", -1) + 1);
		watchForCash.SetActive (PlayerPrefs.GetInt ("gamenumber", 0) % 3 == 0);

		uiPlaySounds = transform.root.GetComponentsInChildren<UIPlaySound> (true);

		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			foreach (UIPlaySound t in uiPlaySounds)
				t.volume = 1;
		} else {
			foreach (UIPlaySound t in uiPlaySounds)
				t.volume = 0;
		}

		Debug.Log ("UPDATIN STATS AT GAMEOVER");
		
		hiscore.text = PlayerPrefs.GetInt ("hsc", 0).ToString ();
		
		currscore.text = PlayerPrefs.GetInt ("lsc", 0).ToString ();
		
		cash.text = PlayerPrefs.GetInt ("lg", 0).ToString ();
	}

	void Update ()
	{
		nukes.text = PlayerPrefs.GetInt ("nu", 0).ToString ();
		nitros.text = PlayerPrefs.GetInt ("ni", 0).ToString ();
		score.text = PlayerPrefs.GetInt ("tg", 0).ToString ();	
	}
}
