/*
 * Dispatches each HUD button press by its Action. It covers firing, bonuses, revive, pausing and
 * resuming by swapping the pause and HUD panels, scene reloads and steering. Left and right act as
 * held buttons, setting PlayerInput's direction on press and clearing it on release.
 */
using UnityEngine;

public class HUDButtons : MonoBehaviour
{

	public enum Action{nitro,shoot,nuke,revive, pause, home,resume,restart, left, right}

	public Action action;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnPress (bool isDown)
	{
		if (isDown) {
			if (action == Action.shoot) {
				GameManager.instance.playerCarBehaviour.Shoot ();
			} else if (action == Action.nitro && !GameManager.instance.pause) {
				BonusManager.instance.UseNitro ();
				
			} else if (action == Action.nuke && !GameManager.instance.pause) {
				BonusManager.instance.UseNuke ();
			} else if (action == Action.revive) {
				if (GameManager.instance.playerHP <= 0)
					BonusManager.instance.UseLife ();
			} else if (action == Action.pause) {

				GameManager.instance.pause = true;
				HUD.instance.pause.gameObject.SetActive (true);
				HUD.instance.hud.gameObject.SetActive (false);

			} else if (action == Action.resume) {

                
				// Resuming while dead closes the pause panel but leaves the game paused.
				if (GameManager.instance.playerHP > 0) {
					GameManager.instance.pause = false;
				}

				HUD.instance.pause.gameObject.SetActive (false);
				HUD.instance.hud.gameObject.SetActive (true);

			} else if (action == Action.restart) {

				Application.LoadLevel ("lelevel");


			} else if (action == Action.home) {

				Application.LoadLevel ("main menu");

			} else if (action == Action.left) {
				
				PlayerInput.instance.buttonDirection = -1;
				
			} else if (action == Action.right) {
				
				PlayerInput.instance.buttonDirection = 1;
				
			}
		} else if (action == Action.left || action == Action.right) {
			PlayerInput.instance.buttonDirection = 0;
		}
	}
}
