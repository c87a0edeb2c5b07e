/*
 * Turns a touch drag in the lower-left of the screen into a steering value and a rotated on-screen
 * wheel. Update tracks one finger by id and measures how far it turns around the wheel's center
 * each frame. That angle is added up, clamped to ±maxAngle and divided by maxAngle to give
 * steerValue. When no finger steers, the wheel springs back to zero. Wheel steering is used only
 * when saved preferences select it; otherwise button steering is on and Update does no steering.
 */
using UnityEngine;

public class TouchSteering : SingletonBehaviour<TouchSteering>
{
    public Transform steeringWheel;
    public bool buttonSteering = false;
    /// <summary>
    /// The default limit is 540°, one and a half turns, so steerValue spans -1 to 1.
    /// </summary>
    public float maxAngle = 360f * 1.5f;
    public float steerValue = 0;
    public float angle;
    private float steeringWheelRotationSpeed = 3f;
    private int direction;

    private Rect touchZone;
    private Vector2 wheelCenter;
    private Vector2 startPosition;
    private Vector2 lastPosition;
    private Vector2 touchPosition;
    private Vector2 relativePosition;
    private Vector2 desiredPosition;
    private Vector2 lastRelativePosition;

	private Vector2 tmpPosition;
    private bool steering = false;
    private Ray ray;
    private RaycastHit hit;

    // multitouch support
    private int activeTouch = -1;
	

    private void Start()
    {
        // The wheel center uses the UICamera's viewport, while touches are divided by the main
        // camera's pixel size, so both are in 0..1 coordinates.
        wheelCenter = (FindObjectOfType(typeof(UICamera)) as UICamera).GetComponent<Camera>().WorldToViewportPoint(steeringWheel.transform.position);

        // Wheel steering runs only when the saved "steering" value is 2. Any other value,
        // including the default 0, selects button steering.
        buttonSteering = PlayerPrefs.GetInt("steering", 0) != 2;
    }

    private void Update()
    {
        // Touches are read only while 1 to 5 fingers are down.
        if (Input.touchCount > 0 && Input.touchCount < 6) {
			
            foreach (Touch touch in Input.touches) {
                tmpPosition = touch.position;
                tmpPosition.x = tmpPosition.x / Camera.main.pixelWidth;
                tmpPosition.y = tmpPosition.y / Camera.main.pixelHeight;

                // A new touch becomes the steering finger only if no finger is active and it
                // begins inside the lower-left 60% × 60% of the screen. Other fingers are ignored
                // until that finger ends or is canceled.
                if (buttonSteering == false) {
                    // if active touch does not exsist
                    if (touch.phase == TouchPhase.Began && activeTouch == -1 && tmpPosition.x < 0.6 && tmpPosition.y < 0.6) {

                        // assign new active touch
                        activeTouch = touch.fingerId;
                        steering = true;

                        startPosition = touch.position;
                        startPosition.x = startPosition.x / Camera.main.pixelWidth;
                        startPosition.y = startPosition.y / Camera.main.pixelHeight;

                        relativePosition = startPosition;
                        lastRelativePosition = relativePosition;

                        // lastPosition starts at the touch point relative to the wheel center, so
                        // the first frame measures its sweep from where the finger landed.
                        lastPosition = relativePosition - wheelCenter;

                        direction = (int)AngleDir(lastPosition, relativePosition - wheelCenter, Vector3.forward);
                    }

                    if (touch.fingerId == activeTouch) {
                        touchPosition = touch.position;

                        relativePosition.x = touchPosition.x / Camera.main.pixelWidth;
                        relativePosition.y = touchPosition.y / Camera.main.pixelHeight;
                    }

                    if (touch.fingerId == activeTouch) {
                        // When the tracked finger ends or is canceled, the slot is freed and
                        // steering stops, so the wheel starts returning to center.
                        if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) {
                            activeTouch = -1;
                            steering = false;
                            direction = 0;
                        }
                    }
                }
            }
        }
        if (buttonSteering == false) {
            // relativePosition keeps its last value after release, but steering is then false, so
            // the return-to-center branch runs.
            if (relativePosition.x < 0.6f && relativePosition.y < 0.6f && (steering == true)) {
                desiredPosition = Vector3.Slerp(lastPosition, relativePosition - wheelCenter, Time.deltaTime * 4);

                // The negated AngleDir of the last and current positions, relative to the wheel
                // center, gives the turn direction. The angle between the slerped position and the
                // previous one is then added or subtracted.
                direction = -(int)AngleDir(lastRelativePosition - wheelCenter, relativePosition - wheelCenter, Vector3.forward);

                if (direction == -1) { // clockwise
                    angle += Vector3.Angle(desiredPosition, lastPosition);
                }
                else if (direction == 1) { // counterclockwise
                    angle -= Vector3.Angle(desiredPosition, lastPosition);
                }

                angle = Mathf.Clamp(angle, -maxAngle, maxAngle);

                // At exactly ±maxAngle, the wheel rotation and steerValue are left unchanged for
                // that frame.
                if (Mathf.Abs(angle) < maxAngle) {
                    steeringWheel.transform.localRotation = Quaternion.Euler(0, 0, angle);
                    steerValue = angle / maxAngle;
                }

                lastPosition = desiredPosition;
                lastRelativePosition = relativePosition;
            }
            else {
                // steerValue moves toward 0 by 3 per second, so from 1 it takes about a third of a
                // second, and it snaps to 0 once inside ±0.1. angle is kept in step, so a new drag
                // continues from the wheel's current rotation.
                if (Mathf.Abs(steerValue) > 0.1f) {
                    steerValue -= steeringWheelRotationSpeed * Time.deltaTime * Mathf.Sign(steerValue);
                    steeringWheel.transform.localRotation = Quaternion.Euler(0, 0, (steerValue) * maxAngle);
                }
                else {
                    steeringWheel.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    steerValue = 0;
                }

                angle = steerValue * maxAngle;
            }
        }
    }

    void OnDisable()
    {
        // Hides the wheel along with the component, but only during play mode.
        if (steeringWheel != null && Application.isPlaying) steeringWheel.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if (steeringWheel != null) steeringWheel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns the sign of the cross product of fwd and targetDir measured along up: 1, -1, or 0
    /// when the vectors are parallel or either is zero.
    /// </summary>
    float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0) {
            return 1.0f;
        }
        else if (dir < 0.0) {
            return -1.0f;
        }
        else {
            return 0.0f;
        }
    }
}
