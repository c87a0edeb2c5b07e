/*
 * Reacts to a press on one of three buttons, acting on press-down only. Facebook and Vungle
 * presses store the current time in PlayerPrefs in round-trip "O" format under their own key and
 * disable the button. The Facebook case also calls ShowAdd on the ADColonyController singleton.
 */
using UnityEngine;

public class SocialButtons : MonoBehaviour 
{
	public WatButton watButton;

	void OnPress(bool isDown)
	{
		if (isDown)
		{
			switch(watButton)
			{
				case WatButton.Facebook:
					Facebook();
					break;
				case WatButton.Twitter:
					Twitter();
					break;
				case WatButton.Vungle:
					Vungle();
					break;
			}
		}
	}

	void Facebook()
	{
		PlayerPrefs.SetString("lastfb",System.DateTime.Now.ToString("O"));
		SingletonBehaviour<ADColonyController>.instance.ShowAdd("Car x");
		GetComponent<UIButton>().isEnabled=false;
	}

	void Twitter(){
	}

	void Vungle()
	{
		PlayerPrefs.SetString("lastvid",System.DateTime.Now.ToString("O"));
		GetComponent<UIButton>().isEnabled=false;
	}

	public enum WatButton
	{
		Facebook, Twitter, Vungle
	}
}
