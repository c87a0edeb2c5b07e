/*
 * On press, switches the menu UI to the main menu panel through PanelSwitcher.
 */
using UnityEngine;

public class HomeButton : MonoBehaviour
{

	void OnPress (bool isDown)
	{
		if (isDown) {
			PanelSwitcher.instance.ShowPanel ("menu");

		} 
	}
}
