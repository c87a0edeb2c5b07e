/*
 * Fires one rocket, while not paused, once the player car's z plus 13 passes the turret's z. The
 * rocket faces away from the player, so RocketBehaviour's backward motion carries it toward where
 * the player was.
 */
using UnityEngine;

public class TurretBehaviour : MonoBehaviour {

	public GameObject rocket;
	// Use this for initialization
	void Start () {
	
	}

	void Shoot()
	{
		Vector3 target = SingletonBehaviour<GameManager>.instance.playerCarBehaviour.transform.position;
		Instantiate (rocket, transform.position, Quaternion.LookRotation (transform.position - target, Vector3.up));
	}
	bool shotfired;
	void FixedUpdate()
	{
		if (SingletonBehaviour<GameManager>.instance.pause)
						return;
		if (!shotfired) {
			if(SingletonBehaviour<GameManager>.instance.playerCarBehaviour.transform.position.z+13>transform.position.z)
			{
				Shoot();
				shotfired=true;
			}
				
		}
	}
}
