using UnityEngine;


[AddComponentMenu("GUI/GUIPositionController")]
[ExecuteInEditMode]
public class GUIPositionController : MonoBehaviour
{
	// Positioning Offset
	public Vector3 PositionOffset = Vector3.zero;

    /// <summary>
    /// Also runs in the editor. The controller sits one unit ahead of the camera before its HUD
    /// elements are placed, since they are positioned in the world.
    /// </summary>
    void Start()
    {
		// Places Controller one unit in front of the camera
		Vector3 pos = Camera.main.transform.position;
		pos += (Camera.main.transform.forward);
		transform.position = pos;
		
		HudElementController[] _elements = gameObject.GetComponentsInChildren<HudElementController>(); 
		foreach(HudElementController _element in _elements){
			_element.UpdateElement();
		}
		
		SetControllerPosition();
	}
	
	void Update()
    {
	}
	
	public void SetControllerPosition()
	{
		UpdateController();
		// Parented after positioning so it keeps its placement and then follows the camera.
		transform.parent = Camera.main.transform;
	}
	
	public void UpdateController()
    {
	    if (Camera.main != null){
    		// Places Controller one unit in front of the camera, shifted by the offset
    		Vector3 pos = Camera.main.transform.position;
    		pos += (Camera.main.transform.forward);
    		pos += Camera.main.transform.right * PositionOffset.x + Camera.main.transform.up * PositionOffset.y + Camera.main.transform.forward * PositionOffset.z;
    		transform.position = pos;

            // Turns the local z axis to point back at the camera and keeps the camera's up.
            transform.LookAt(transform.position - Camera.main.transform.forward, Camera.main.transform.up);
        }
	}
}
