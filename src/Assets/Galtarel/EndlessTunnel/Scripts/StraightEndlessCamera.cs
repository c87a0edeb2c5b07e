/*
 * Follows a target Rigidbody down a straight tunnel in physics steps and plays an intro. Awake
 * slows time to 0.01 and offsets the height and look point, then a coroutine restores time and
 * damps both back to their inspector values. The lateral smoothing velocity also drives roll and
 * yaw tilt, and Shake adds a brief jitter.
 */
using UnityEngine;
using System.Collections;

public class StraightEndlessCamera : SingletonBehaviour<StraightEndlessCamera>
{
	public Rigidbody target;

	public float distance= 1;
	public float height = 1;
	public float lookAbove = 1;
	public float speed= 4;

	[Range (0,1)]
	public float cameraCentering = 0.9f;
	float shake_decay;
	float shake_intensity;
	float cameraSpeed;
	float rotationFactor=1;

	Transform _transform;

	float lookAboveVelocity;
	float heightVelocity;

	#region "Awake, Start, OnDisable"
	void Awake()
	{
		_transform = transform;
		_transform.position = Vector3.zero;
		startLookAbove = lookAbove;
		startHeight = height;
		// The intro starts with the look point flipped below and scaled 1.5x and the camera 1.75x
		// higher; SmoothCameraStart_ eases both back.
		lookAbove = -lookAbove *1.5f; 
		height = height*1.75f;
		startSpeed = speed;
		Time.timeScale = 0.01f;
		
		
		Screen.sleepTimeout = 0;
	}
	
	void Start()
	{
		transform.position = Vector3.forward * (target.position.z - distance) + Vector3.right*-2.5f;
		StartCoroutine (SmoothCameraStart_ ());
	}

	void OnDisable()
	{
		StopAllCoroutines ();
	}

	float startLookAbove, startHeight, startSpeed;
	IEnumerator SmoothCameraStart_ ()
	{
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		
		Time.timeScale = 1f;
		speed = 3f;
		rotationFactor = 4;
		// The SmoothDamp targets sit 0.01 past the start values, so each value crosses them and
		// the clamp branches make this exact equality test succeed.
		while (lookAbove != startLookAbove || height!=startHeight) {
			if (lookAbove >= startLookAbove)
				lookAbove = startLookAbove;
			else
				lookAbove = Mathf.SmoothDamp (lookAbove, startLookAbove+0.01f, ref lookAboveVelocity, 0.4f);
			if(height<=startHeight)
				height=startHeight;
			else
				height = Mathf.SmoothDamp (height,startHeight-0.01f,ref heightVelocity,0.3f);
			
			yield return new WaitForFixedUpdate ();
		}
		rotationFactor = 1;
		speed = startSpeed;
		
		Debug.Log("STOPPED MOTHAFUCKING COROUTINE");
	}
#endregion
	void FixedUpdate()
	{
		if (SingletonBehaviour<GameManager>.instance.pause)
						return;
		
		if (target == null) {
			Debug.LogError("There is no camera target");
			return;
		}
		
		if (Time.deltaTime == 0){
			Debug.Log ("Time.deltaTime was 0, thanks Unity!");
			return;
		}
		
		// Shake sets 0.1 and decays it by 0.03 per step, so the jitter lasts four fixed steps
		// (0.1, 0.07, 0.04, 0.01).
		if (shake_intensity > 0){
			_transform.position = _transform.position + Random.insideUnitSphere * shake_intensity;
			_transform.rotation = new Quaternion(
				_transform.rotation.x + Random.Range (-shake_intensity,shake_intensity) * .2f,
				_transform.rotation.y + Random.Range (-shake_intensity,shake_intensity) * .2f,
				_transform.rotation.z + Random.Range (-shake_intensity,shake_intensity) * .2f,
				_transform.rotation.w + Random.Range (-shake_intensity,shake_intensity) * .2f);
			shake_intensity -= shake_decay;
		}
		
		
		// Z closes fixedDeltaTime*33 of the gap per step (0.66 at a 0.02 s step). X eases toward
		// target.x*cameraCentering with smooth time 1/speed, for example 0.25 s at speed 4.
		_transform.position = Vector3.up * (height+target.position.y*0.4f) + 
			Vector3.forward * Mathf.Lerp (transform.position.z, target.position.z - distance, Time.fixedDeltaTime*33)+
				Vector3.right * Mathf.SmoothDamp (_transform.position.x, target.position.x*cameraCentering, ref cameraSpeed, 1/speed);
		// Aiming at a point on the camera's own x keeps the heading straight ahead. Lateral motion
		// instead tilts the view below through cameraSpeed, the SmoothDamp velocity, which is
		// boosted fourfold during the intro.
		_transform.LookAt (Vector3.up * (target.position.y*0.5f + lookAbove) + 
				Vector3.forward*target.position.z +
				Vector3.right*_transform.position.x);
		
		Vector3 rot = _transform.rotation.eulerAngles;
		rot.z = -cameraSpeed* 0.5f * rotationFactor;
		rot.y = cameraSpeed*0.75f * rotationFactor;
		_transform.rotation = Quaternion.Euler(rot);
	}
	
	public void Shake()
	{
		shake_intensity = 0.1f;
		shake_decay = 0.03f;
	}
}
