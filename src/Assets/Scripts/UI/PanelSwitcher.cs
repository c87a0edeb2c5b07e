/*
 * Shows one menu panel at a time, choosing game over or menu at Start from GameManager.gameEnded.
 */
using UnityEngine;

public class PanelSwitcher : SingletonBehaviour<PanelSwitcher>
{

	public GameObject[] panels;
	public GameObject noCashPanel, bottomPanel;

	// Use this for initialization
	void Start ()
	{
		if (!GameManager.gameEnded)
			ShowPanel ("menu");
		else
			ShowPanel ("gameover");
	}

	public void ShowPanel (int n)
	{
		for (int i = 0; i < panels.Length; i++) {
			if (i == n)
				panels [i].SetActive (true);
			else
				panels [i].SetActive (false);
		}
		
		// Index 3 is the menu, the only panel shown without the bottom bar; switching always
		// closes the no-cash popup.
		if (n == 3)
			bottomPanel.SetActive (false);
		else
			bottomPanel.SetActive (true);
		noCashPanel.SetActive (false);
	}

	public void ShowPanel (string name)
	{
		// Names map to fixed indices into panels; an unknown name changes nothing.
		if (name == "cash")
			ShowPanel (0);
		else if (name == "free")
			ShowPanel (1);
		else if (name == "gameover")
			ShowPanel (2);
		else if (name == "menu")
			ShowPanel (3);
		else if (name == "powerup")
			ShowPanel (4);
		else if (name == "start")
			ShowPanel (5);
		else if (name == "upgrade")
			ShowPanel (6);
	}
}
