/*
 * On press, stores the chosen steering mode as 0 for accel, 1 for touch or 2 otherwise, then has
 * PanelMenu redraw its toggles to match.
 */
using UnityEngine;

public class DrivingModeButtons : MonoBehaviour
{

	public enum DrivingMode{touch, wheel,accel}

	public DrivingMode drivingMode;

	void OnPress (bool isDown)
	{
		if (isDown) {
			if (drivingMode == DrivingMode.accel)
				PlayerPrefs.SetInt ("steering", 0);
			else if (drivingMode == DrivingMode.touch)
				PlayerPrefs.SetInt ("steering", 1);
			else
				PlayerPrefs.SetInt ("steering", 2);

			PanelMenu.instance.UpdateButtons ();

		}
	}
}
