/*
 * Routes each start-screen button press by its Action. Left and right browse cars, buy calls
 * UnlockCar, play loads scene index 1, and the rest open panels by name through PanelSwitcher.
 */
using UnityEngine;

public class PanelStartButtons : MonoBehaviour
{
	public enum Action{getCash, powerups, getFreeCash, left, right, upgrade, buy, play}
	
	public Action action;
	
	void OnPress (bool isDown)
	{
		if (isDown) {
			
			if (action == Action.left) {
				
				PanelStart.instance.PrevCar ();
				
			} else if (action == Action.right) {
				
				PanelStart.instance.NextCar ();
				
			} else if (action == Action.getCash) {
				
				PanelSwitcher.instance.ShowPanel ("cash");	
				
			} else if (action == Action.powerups) {
				
				PanelSwitcher.instance.ShowPanel ("powerup");	
				
			} else if (action == Action.getFreeCash) {
				
				PanelSwitcher.instance.ShowPanel ("free");	
				
			} else if (action == Action.upgrade) {
				
				PanelSwitcher.instance.ShowPanel ("upgrade");	
				
			} else if (action == Action.play) {
				
				// Loads the scene by build index, where the HUD buttons load by name.
				Application.LoadLevel (1);
				
			} else if (action == Action.buy) {
				PanelStart.instance.UnlockCar ();
			}

		}
	}
}
