/*
 * Shows the stored 'nu', 'ni' and 'tg' counts when enabled; UpdateStats reruns that read so other
 * code can refresh the open panel.
 */
using UnityEngine;

public class PanelCash : SingletonBehaviour<PanelCash>
{
	public UILabel nukes, nitros, score;

	void OnEnable ()
	{
		nukes.text = PlayerPrefs.GetInt ("nu", 0).ToString ();
		nitros.text = PlayerPrefs.GetInt ("ni", 0).ToString ();
		score.text = PlayerPrefs.GetInt ("tg", 0).ToString ();	
	}

	public void UpdateStats ()
	{
		OnEnable ();
	}
}
