/*
 * While the game is not paused, each frame reads a direction from the steering preference: 0 is
 * the accelerometer, 2 the wheel, and anything else, including the default 1, the buttons. A
 * direction beyond the dead zone moves the car one track by its sign: a tilt of 0.03 is ignored,
 * and -0.2 gives -1.
 */
using UnityEngine;

public class PlayerInput : SingletonBehaviour<PlayerInput>
{
	public int buttonDirection;
	public float deadZone = 0.05f;

	int steering;

	void Start ()
	{
		steering = PlayerPrefs.GetInt ("steering", 1);
	}

	void Update ()
	{
		if (GameManager.instance.pause)
			return;

		float direction = buttonDirection;
		if (steering == 0)
			direction = Input.acceleration.x;
		else if (steering == 2)
			direction = -TouchSteering.instance.steerValue; // the wheel's angle grows counterclockwise

		if (Mathf.Abs (direction) > deadZone)
			GameManager.instance.playerCarBehaviour.ChangeTrack ((int)Mathf.Sign (direction));
	}
}
