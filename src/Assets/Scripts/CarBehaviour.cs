/*
 * Drives the player car along an endless straight road. On each physics step it asks the current
 * road generator for the next segment, moves the rigidbody forward at the game speed times a local
 * multiplier, eases it sideways toward the chosen track and leans it by strafe velocity. It also
 * updates nitro, turbo sound and the camera field of view. Braking, turbo and crash slowdowns are
 * coroutines that ramp speedMultipler once per fixed step, so each start method stops the opposing
 * coroutine by name before starting its own. Tagged collisions deal damage through GameManager,
 * and coin triggers add coins and bonus charge.
 */
using UnityEngine;
using System.Collections;

public class CarBehaviour : MonoBehaviour
{
	public Transform shadow;
    public float speed = 0f;
    public int currentTrack = 10;
    public float strafeSpeed = 3.5f;
    public float yRotationFactor = 2.75f;
    public float zRotationFactor = 3.5f;
    /// <summary>
    /// Local speed factor: 1 is normal, below 1 while braking or recovering from a crash, and above
    /// 1 under turbo. Nitro, FOV, turbo sound and the turbo lockout in FixedUpdate all read it.
    /// </summary>
    [HideInInspector]
    public float speedMultipler = 1;
    public float brakeMultipler = .6f;
    public float turboMultipler = 1.15f;
    /// <summary>
    /// Nitro fill, kept in 0..1 and changed once per fixed step. With the default burn rate, a full
    /// tank lasts about 1 / 0.023 ≈ 44 turbo steps.
    /// </summary>
    public float nitro = 1;
    public float nitroRegenRate = .005f;
    public float nitroBurnRate = .023f;
    public float turboFOV = 20f;

    public GameObject sparksPrefab;

    [Range(0f, 0.2f)]
    public float damageResistance = 0f;
    /// <summary>
    /// Reading either property first resets its field to the base value captured in Awake, so the
    /// property returns that base stat.
    /// </summary>
    public float StrafeSpeed {
        get {
            UpdateStats();
            return strafeSpeed;
        }
    }
    public float DamageResistance {
        get {
            UpdateStats();
            return damageResistance;
        }
    }

    private Transform _transform;
    private Rigidbody _rigidbody;
    private float currentStrafeVelocity;
    private float previousStrafeVelocity;
    private float strafeVelocityChange;
    private float smoothedStrafeVelocityChange;
    private float smoothedStrafeVelocityChangeVelocity;
    private float xRotationVelocity;
    private int currentGenerator;
    private float cointruckDistanceSpeedMultipler = 1;
    private bool steeringDisabled = false;
    private bool brakingDisabled = false;
    private bool turboDisabled = false;
    private Vector3 shadowRotation;
    private Vector3 shadowStartRotation;

    private float baseStrafeSpeed;
    private float baseDamageResistance;

    private WheelData[] wheelsData;


    private float defaultFOV;
    private float desiredFOV;

    private void Awake()
    {
        // Without a GameManager the component disables itself, because FixedUpdate and the
        // movement code dereference GameManager.instance.
        if (GameManager.instance == null) {
            enabled = false;
        }

        _transform = transform;
        _rigidbody = rigidbody;
        if (shadow != null) {
            shadowStartRotation = shadow.rotation.eulerAngles;
        }

        baseStrafeSpeed = strafeSpeed;
        baseDamageResistance = damageResistance;

        // Turbo FOV is scaled from the main camera's field of view at load, and FixedUpdate eases
        // back to that value when turbo is off.
        defaultFOV = Camera.main.fieldOfView;
        desiredFOV = defaultFOV;
    }

    private void Start()
    {
        gameObject.tag = "Player";

        // Blocks lane changes for the first 1.25 seconds.
        DisableSteeringFor(1.25f);

        var wheels = GetComponentsInChildren<WheelBehaviour>();
        wheelsData = new WheelData[wheels.Length];
        for (int i = 0; i < wheels.Length; i++) {
            wheelsData[i] = new WheelData();
            wheelsData[i].position = wheels[i].transform;
        }
    }

    void UpdateStats()
    {
        strafeSpeed = baseStrafeSpeed;
        damageResistance = baseDamageResistance;
    }

    private void OnEnable()
    {
        // Each time a generator's list ends, ChangeGenerator moves to the next generator.
        // Unsubscribing in OnDisable stops the static event from calling a disabled car.
        StraightEndlessGenerator.OnGenerationListEOL += ChangeGenerator;
    }

    private void OnDisable()
    {
        StraightEndlessGenerator.OnGenerationListEOL -= ChangeGenerator;
    }

    public void DisableSteeringFor(float time)
    {
        // Stopping the coroutine by name first restarts the timer, so an earlier, shorter call
        // cannot turn steering back on early.
        StopCoroutine("DisableSteeringFor_");
        StartCoroutine("DisableSteeringFor_", time);
    }

    IEnumerator DisableSteeringFor_(float time)
    {
        steeringDisabled = true;
        yield return new WaitForSeconds(time);
        steeringDisabled = false;
    }

    public void ChangeTrack(int direction, bool ignoreDisable = false)
    {
        if ((steeringDisabled && !ignoreDisable) || direction == 0) {
            return;
        }

        // Any nonzero direction becomes one step of ±1, and the track stays within
        // 0..numberOfTracks-1. For example, direction 3 from track 10 with 12 tracks gives 11.
        direction = (int)Mathf.Sign(direction);
        currentTrack = Mathf.Clamp(currentTrack + direction, 0, StraightEndlessGenerator.numberOfTracks - 1);
    }
	
	private void FixedUpdate()
	{
		// While paused, nothing moves and nitro neither burns nor refills.
		if (GameManager.instance.pause) {
            return;
        }

        // Segment generation runs before the move, so the road ahead is requested before the car
        // advances.
        ChunkGeneration();
        _rigidbody.MovePosition(CalculateDesiredPosition());
        _rigidbody.MoveRotation(CalculateDesiredRotation());
		
		if (shadow != null) 
		{
			// Only the shadow's y rotation follows the car. Its x and z stay at their starting
			// values, so the shadow does not tilt with the car's pitch and roll.
			shadowRotation = shadow.rotation.eulerAngles;
			shadowRotation.x = shadowStartRotation.x;
			shadowRotation.z = shadowStartRotation.z;
			
			shadow.rotation = Quaternion.Euler(shadowRotation);
		}
		
		// update nitro
        if (speedMultipler > 1f) {
            // Running dry during turbo forces turbo off before turbo is blocked for 0.5 s, since
            // StopTurbo returns early once turboDisabled is set. Braking stays disabled until the
            // multiplier is back at or below 1.
            if (nitro == 0) {
                StopTurbo();     
                CutTurboFor(.5f);
                brakingDisabled = true;
            }
			
            nitro = Mathf.Clamp(nitro - nitroBurnRate, 0f, 1f);
        }
        else {
            nitro = Mathf.Clamp(nitro + nitroRegenRate, 0f, 1f);
            brakingDisabled = false;
        }

        // update turbo sound
        SoundManager.instance.TurboSound(speedMultipler - 1);

        // no turbo while slowed down
        if (speedMultipler < 1f)
        {
            turboDisabled = true;
        }
        else
        {
            turboDisabled = false;
        }

        // update FOV
        if (speedMultipler > 1f) {
            // With a 60° default FOV and the 1.15 turbo multiplier, the target is 60 × 1.15 × 0.9
            // = 62.1°.
            desiredFOV = defaultFOV * speedMultipler * .9f;
        }
        else {
            desiredFOV = defaultFOV;
        }

        // Each step closes 6.5 × the fixed step of the gap, e.g. 0.13 of it with a 0.02 s step.
        Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, desiredFOV, Time.fixedDeltaTime * 6.5f);

        // check track validity to avoid flying outside a track
        if (StraightEndlessGenerator.XTrack(transform.position.x) < 0) {
            currentTrack = 0;
        }

        if (StraightEndlessGenerator.XTrack(transform.position.x) > StraightEndlessGenerator.numberOfTracks) {
            currentTrack = StraightEndlessGenerator.numberOfTracks;
        }
	}

    void ChunkGeneration()
    {
        // Requests the next segment once the car is more than 15 units past the current node
        // position, at most one segment per physics step.
        if (StraightEndlessGenerator.currentNodePosition + 15f < _transform.position.z) {
            StraightEndlessGenerator.generators[currentGenerator].MoveToNextSegment();
        }
    }

    void ChangeGenerator()
    {
        // Cycles through the static generators array and wraps back to 0 after the last one.
        currentGenerator = (1 + currentGenerator) % StraightEndlessGenerator.generators.Length;
        Debug.Log("Generator " + StraightEndlessGenerator.generators[currentGenerator].generatorName);
    }

    Vector3 CalculateDesiredPosition()
    {
        // X is smoothed toward the target track's x over a smoothing time of 1 / strafeSpeed
        // (about 0.29 s at 3.5) with a maximum speed of 12.5. This updates currentStrafeVelocity,
        // which the rotation code reads.
        Vector3 desiredPosition = _rigidbody.position;

        // move
        desiredPosition.x = Mathf.SmoothDamp(
            _rigidbody.position.x,
            StraightEndlessGenerator.TrackX(currentTrack),
            ref currentStrafeVelocity, 1f / strafeSpeed, 12.5f, Time.fixedDeltaTime);

        // Forward distance per step is game speed × local multiplier × GameManager's
        // speedMultiplier × fixed step × cointruck factor. The speed field stores the same rate
        // without the step and the cointruck factor, e.g. 20 × 0.6 × 1 = 12 while braking.
        desiredPosition.z = _rigidbody.position.z + GameManager.instance.speed * speedMultipler * GameManager.instance.speedMultiplier * Time.fixedDeltaTime * cointruckDistanceSpeedMultipler;
        speed = GameManager.instance.speed * speedMultipler * GameManager.instance.speedMultiplier;

        // The per-step change in strafe velocity is reduced to a sign with a ±0.1 dead zone: a
        // drop of more than 0.1 gives -1, a rise gives 1, and anything else gives 0. This value
        // drives the roll.
        strafeVelocityChange = previousStrafeVelocity - currentStrafeVelocity;
        if (strafeVelocityChange > 0.1f)
            strafeVelocityChange = -1.0f;
        else if (strafeVelocityChange < -0.1f)
            strafeVelocityChange = 1.0f;
        else
            strafeVelocityChange = 0.0f;
        previousStrafeVelocity = currentStrafeVelocity;

        return desiredPosition;
    }

    Quaternion CalculateDesiredRotation()
    {
        Vector3 desiredEulerRotation = _rigidbody.rotation.eulerAngles;

        // Pitch is pulled back toward zero by a slerp of 2 × fixed step per update, which
        // gradually undoes the nose tilts from braking and crashes.
        desiredEulerRotation.x = 0;

        // interpolating x rotation
        desiredEulerRotation = Quaternion.Slerp(_rigidbody.rotation, Quaternion.Euler(desiredEulerRotation), Time.fixedDeltaTime * 2f).eulerAngles;

        // y rotation
        desiredEulerRotation.y = currentStrafeVelocity * yRotationFactor;

        // z rotation
        smoothedStrafeVelocityChange = Mathf.SmoothDamp(smoothedStrafeVelocityChange, strafeVelocityChange, ref smoothedStrafeVelocityChangeVelocity, .5f / strafeSpeed);

        // The car rolls while its lateral speed is changing and levels out once that speed is
        // steady. Yaw is the raw strafe velocity times yRotationFactor.
        desiredEulerRotation.z = smoothedStrafeVelocityChange * zRotationFactor;

        return Quaternion.Euler(desiredEulerRotation);
    }

    public void StartBraking()
    {
        // Braking requests are ignored after nitro runs out under turbo and for a short time after
        // a crash.
        if (brakingDisabled) {
            return;
        }

        StopCoroutine("BrakeOff_");
        StartCoroutine("BrakeOn_");
    }

    public void StopBraking()
    {
        if (brakingDisabled) {
            return;
        }

        StopCoroutine("BrakeOn_");
        StartCoroutine("BrakeOff_");
    }

    IEnumerator BrakeOn_()
    {
        // The multiplier drops 0.045 per fixed step to brakeMultipler, so going from 1 to 0.6
        // takes about 9 steps. If braking starts under turbo, the clamp caps the value at 1 on the
        // first step. Each step also pitches the car by (multiplier - brakeMultipler) × π degrees,
        // which shrinks to zero as braking ends.
        while (speedMultipler != brakeMultipler) {
            speedMultipler = Mathf.Clamp(speedMultipler - 0.045f, brakeMultipler, 1f);
            rigidbody.MoveRotation(rigidbody.rotation * Quaternion.Euler((speedMultipler - brakeMultipler) * Mathf.PI, 0f, 0f));
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator BrakeOff_()
    {
        // Recovery is 0.015 per step, slower than braking. The loop ends when the clamp lands
        // exactly on 1.
        while (speedMultipler != 1f) {
            speedMultipler = Mathf.Clamp(speedMultipler + 0.015f, brakeMultipler, 1f);
            yield return new WaitForFixedUpdate();
        }
    }

    public void CutBrakesFor(float time)
    {
        StartCoroutine(CutBrakesFor_(time));
    }

    IEnumerator CutBrakesFor_(float time)
    {
        brakingDisabled = true;
        yield return new WaitForSeconds(time);
        brakingDisabled = false;
    }

    public void StartTurbo()
    { 
        // Turbo starts only when nitro is above 0.9. From empty, the tank needs about 0.9 / 0.005
        // = 180 steps at the default regen rate before turbo is available again.
        if (turboDisabled || nitro <= 0.9f) return;
        StopCoroutine("TurboOff_");
        StartCoroutine("TurboOn_");
    }

    public void StopTurbo()
    {
        if (turboDisabled) return;

        StopCoroutine("TurboOn_");
        StartCoroutine("TurboOff_");
    }

    IEnumerator TurboOn_()
    {
        while (speedMultipler != turboMultipler) {
            // The multiplier rises 0.045 per step to turboMultipler, so going from 1 to 1.15 takes
            // 4 steps.
            speedMultipler = Mathf.Clamp(speedMultipler + 0.045f, 0f, turboMultipler);
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator TurboOff_()
    {
        while (speedMultipler != 1f) {
            // Because the lower clamp is 1, the first step snaps any value below 1 straight to 1.
            speedMultipler = Mathf.Clamp(speedMultipler - 0.015f, 1f, turboMultipler);
            yield return new WaitForFixedUpdate();
        }
    }

    public void CutTurboFor(float time)
    {
        StartCoroutine(CutTurboFor_(time));
    }

    IEnumerator CutTurboFor_(float time)
    {
        turboDisabled = true;
        yield return new WaitForSeconds(time);
        turboDisabled = false;
    }

    public void BangedOnSomething(float targetSpeedMultipler = .1f)
    {
        // A crash sets an absolute 7.5° pitch and stops every speed ramp so none competes with the
        // recovery. It then blocks brakes briefly and turbo for 0.5 s before restarting recovery.
        rigidbody.MoveRotation(Quaternion.Euler(7.5f, 0, 0));
        StopCoroutine("BangedOnSomething_");
        StopCoroutine("BrakeOn_");
        StopCoroutine("BrakeOff_");
        StopCoroutine("TurboOn_");
        StopCoroutine("TurboOff_");
        CutBrakesFor(.06f);
        CutTurboFor(.5f);
        StartCoroutine("BangedOnSomething_", targetSpeedMultipler);
    }

    IEnumerator BangedOnSomething_(float targetSpeedMultipler)
    {
        // Speed drops at once to the target and then climbs 0.015 per step. From the default 0.1,
        // it takes 60 steps to reach 1.
        speedMultipler = targetSpeedMultipler;

        while (speedMultipler != 1) {
            speedMultipler = Mathf.Clamp(speedMultipler + 0.015f, 0f, 1f);
            yield return new WaitForFixedUpdate();
        }
    }

    public void Damage(float amount, bool includeResistance = false)
    {
        // A playerHP of exactly -1 means the car takes no damage. Otherwise health falls only
        // while it is positive and is floored at 0; for example, 10 damage with resistance 0.2
        // removes 8.
        if (GameManager.instance.playerHP == -1f) {
            return;
        }

        if (GameManager.instance.playerHP > 0f)
        {
            GameManager.instance.playerHP -= amount * (includeResistance ? (1f - damageResistance) : 1f);

            if (GameManager.instance.playerHP < 0) {
                GameManager.instance.playerHP = 0f;
            }
        }
    }

    private void GenerateSparks(Vector3 position)
    {
        if (sparksPrefab != null) {
            Instantiate(sparksPrefab, position, Quaternion.identity);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Obstacle")
        {
            // The first contact whose rounded normal points along x, y or z decides the side, and
            // x is checked first.
            bool leftSide = false, rightSide = false, front = false;

            foreach (var contact in collision.contacts) {
                if (Mathf.RoundToInt(contact.normal.x) == 1)
                {
                    leftSide = true;
                    break;
                }
                else if (Mathf.RoundToInt(contact.normal.x) == -1)
                {
                    rightSide = true;
                    break;
                }
                else if (Mathf.RoundToInt(contact.normal.z) == -1 || Mathf.RoundToInt(contact.normal.y) == -1 || Mathf.RoundToInt(contact.normal.z) == 1 || Mathf.RoundToInt(contact.normal.y) == 1)
                {
                    front = true;
                    break;
                }
            }

            if (leftSide) { // left side obstacle
                // A side hit sets the target track four tracks away from the track under the car
                // and pauses steering for 0.2 s. Because OnCollisionStay repeats this every step,
                // lastdmgtime limits side damage to once per 0.2 s.
                currentTrack = StraightEndlessGenerator.XTrack(transform.position.x) + 4;
                DisableSteeringFor(.2f);
                if (lastdmgtime + .2f < Time.time) 
				{
                    GameManager.instance.DamagePlayer(.2f, true);
					lastdmgtime = Time.time;
				}
				
            }
            else if (rightSide) { // right side obstacle
                currentTrack = StraightEndlessGenerator.XTrack(transform.position.x) - 4;
                DisableSteeringFor(.2f);
				
                if (lastdmgtime + .2f < Time.time) 
				{
                    GameManager.instance.DamagePlayer(.2f, true);
					lastdmgtime = Time.time;
				}
            }
            else if (front) { // front obstacle
                // Front hits have no lastdmgtime check, so each enter or stay call deals damage
                // and restarts the crash slowdown.
                GameManager.instance.DamagePlayer(.2f, true);
                BangedOnSomething();

                if (collision.transform.position.x < 0f) {
                    Debug.Log(collision.transform.name);
                    Damage(10);
                }
            }
        }

        if (collision.gameObject.tag == "Pillar")
        {
            GameManager.instance.DamagePlayer(10f, false);
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        // Continued contact reruns the enter logic on every physics step.
        OnCollisionEnter(collision);
    }

    private void OnTriggerEnter(Collider collision)
    {
        // Each coin adds one to the coin count and 0.05 to the bonus charge, so 20 coins add 1.0.
        if (collision.tag == "Coin") {
            GameManager.instance.coins++;
            SoundManager.instance.CoinPickUp();
            BonusManager.instance.bonusPowerCharge += .05f;
            Destroy(collision.gameObject);
        }
    }

    private void OnTriggerStay(Collider collision)
    {
    }

	public void Shoot() {
        // At most one rocket is fired per 0.5 s. It spawns slightly ahead of and above the car,
        // turned 180° on y, and the game speed is added to its own speed.
        if (lastShotFired < Time.time - .5f) {
            GameObject go = Instantiate(rocket, transform.position + (Vector3.forward * .5f) + (Vector3.up * .2f), Quaternion.Euler(0f, 180f, 0f)) as GameObject;
            go.GetComponent<RocketBehaviour>().speed += GameManager.instance.speed;
            lastShotFired = Time.time;
        }
	}
	
	private float lastdmgtime;
	public GameObject rocket;
	
	private float lastShotFired;
}
