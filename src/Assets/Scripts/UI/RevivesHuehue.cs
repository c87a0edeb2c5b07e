/*
 * Shows the stored 'li' count in its label, refreshed every frame.
 */
using UnityEngine;

public class RevivesHuehue : MonoBehaviour
{
	public UILabel text;

	void Start ()
	{
	
	}
	
	void Update ()
	{
		text.text = PlayerPrefs.GetInt ("li", 0).ToString ();
	}
}
