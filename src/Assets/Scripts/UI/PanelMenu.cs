/*
 * Keeps the menu's steering and sound toggles in step with PlayerPrefs.
 */
using UnityEngine;

public class PanelMenu : SingletonBehaviour<PanelMenu>
{
	public GameObject wheelOn, accelOn, buttonOn, wheelOff, accelOff, buttonOff, soundOn;

	void OnEnable ()
	{
		UpdateButtons ();
		// Marks car 0 as unlocked, the flag PanelStart checks before letting a car be selected and
		// played.
		PlayerPrefs.SetInt ("c_u0", 1); 
	}

	public void UpdateButtons ()
	{
		int mode = PlayerPrefs.GetInt ("steering", 1);
		
		// Writes the default back so 'steering' is stored even before the player chooses.
		PlayerPrefs.SetInt ("steering", mode);

		bool sound = PlayerPrefs.GetInt ("sound", 1) == 1;

		accelOn.SetActive (false);
		buttonOn.SetActive (false);
		wheelOn.SetActive (false);

		if (mode == 0)
			accelOn.SetActive (true);
		else if (mode == 1)
			buttonOn.SetActive (true);
		else if (mode == 2)
			wheelOn.SetActive (true);
		
		soundOn.SetActive (sound);

	}
}
