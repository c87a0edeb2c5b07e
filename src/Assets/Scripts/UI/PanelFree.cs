/*
 * Shows the stored counts every frame and enables the video and social buttons once their
 * cooldowns expire. Each cooldown is read from a timestamp saved as text. A missing stamp, or one
 * more than 23 hours old, enables the button.
 */
using UnityEngine;
using System;
using System.Globalization;


public class PanelFree : MonoBehaviour
{
	public UILabel nukes, nitros, score;

	public UIButton facebook, video;

	void OnEnable ()
	{
		string dateString = PlayerPrefs.GetString ("lastvid", string.Empty);


		if (dateString == string.Empty) {
			video.isEnabled = true;
		} else {
			// The stamp must be in round-trip 'O' format, since ParseExact throws otherwise; a
			// stamp at 10:00 re-enables the button after 09:00 the next day.
			DateTime dateTime = DateTime.ParseExact (dateString, "O", CultureInfo.InvariantCulture).AddHours (23);
			DateTime now = DateTime.Now;

			if (dateTime < now) {
				video.isEnabled = true;
			} else {
				video.isEnabled = false;
			}
		}

		dateString = PlayerPrefs.GetString ("lastfb", string.Empty);

		if (dateString == string.Empty) {
			facebook.isEnabled = true;
		} else {
			DateTime dateTime = DateTime.ParseExact (dateString, "O", CultureInfo.InvariantCulture).AddHours (23);
			DateTime now = DateTime.Now;

			if (dateTime < now) {
				facebook.isEnabled = true;
			} else {
				facebook.isEnabled = false;
			}
		}
	}
	void Update ()
	{
		nukes.text = PlayerPrefs.GetInt ("nu", 0).ToString ();
		nitros.text = PlayerPrefs.GetInt ("ni", 0).ToString ();
		score.text = PlayerPrefs.GetInt ("tg", 0).ToString ();	
	}
}
