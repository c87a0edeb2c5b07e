/*
 * Places a HUD object in world space when UpdateElement is called; the Unity update methods do
 * nothing. It sets the depth to the main camera's near clip plane plus ZdistanceOffset. It then
 * either moves the object to a screen edge or corner point or pins it to a parent object.
 */
using System;
using UnityEngine;
 
 
[ExecuteInEditMode()]
[AddComponentMenu("Utilities/HudElementController")]
public class HudElementController : MonoBehaviour
{
	
	public enum BorderPart {LeftBottom, LeftMiddle, LeftTop, TopMiddle, RightTop, RightMiddle, RightBottom, BottomMiddle}
	
	// Object Pinning
	public Transform ParentObject;
	public bool IsHeightRelative;
	public bool IsWidthRelative;
	
	// Object Position
	public Vector3 ObjectRelativeOffset = Vector3.zero;
	
	// Screen Alignment
	public bool IsScreenAligned;
	public HudElementController.BorderPart AlignPosition;
	public Vector3 ScreenPositionOffset = Vector3.zero;
	
	// Scaling
	public float WidthScale = 1f;
	public float HeightScale = 1f;
	
	public float ZdistanceOffset;
    public float Zdistance = 0.8f;
    public bool Updated = false;

	void Start ()
    {
	}
	
	void Update ()
    {
	}
	
	void LateUpdate()
    {
	}
		
	public void UpdateElement()
	{
        Zdistance = Camera.main.nearClipPlane + ZdistanceOffset;
		if (IsScreenAligned)
			transform.position = AlignToScreen();
		else if (ParentObject != null)
			transform.position = PinToObject();
		
	}
	
	
	private Vector3 AlignToScreen()
	{
		Vector3 point = Vector3.zero;
		
		// Viewport coordinates run from 0 to 1, starting at the bottom-left; for example,
		// RightMiddle is (1, 0.5). ScreenPositionOffset is added in viewport units before the
		// point is converted to world space.
		if (AlignPosition == HudElementController.BorderPart.LeftBottom)
			point = new Vector3(0, 0, Zdistance);
		
		if (AlignPosition == HudElementController.BorderPart.LeftMiddle)
			point = new Vector3(0, 0.5f, Zdistance);
		
		if (AlignPosition == HudElementController.BorderPart.LeftTop)
			point = new Vector3(0, 1f, Zdistance);
		
		if (AlignPosition == HudElementController.BorderPart.TopMiddle)
			point = new Vector3(0.5f, 1f, Zdistance);
		
		if (AlignPosition == HudElementController.BorderPart.RightTop)
			point = new Vector3(1, 1, Zdistance);
		
		if (AlignPosition == HudElementController.BorderPart.RightMiddle)
			point = new Vector3(1, 0.5f, Zdistance);
		
		if (AlignPosition == HudElementController.BorderPart.RightBottom)
			point = new Vector3(1, 0, Zdistance);
		
		if (AlignPosition == HudElementController.BorderPart.BottomMiddle)
			point = new Vector3(0.5f, 0f, Zdistance);
		
		return Camera.main.ViewportToWorldPoint(point+ScreenPositionOffset);
	}
	
	
	private Vector3 PinToObject()
	{
		Vector3 offset = Vector3.zero;
		// If the parent has no renderer, the offset stays at the world origin. Otherwise the
		// object sits at the parent's position, shifted along the parent's right and up axes by
		// its bounds width and height times the scales.
		if (ParentObject.renderer != null)
		{
			Bounds _parentBound = ParentObject.renderer.bounds;
			
			float x = _parentBound.size.x;
			float y = _parentBound.size.y;

			offset = ParentObject.position;
		
			if (IsWidthRelative == true)
			offset += ParentObject.transform.right * x * WidthScale;
		
			if (IsHeightRelative == true)
			offset += ParentObject.transform.up * y * HeightScale;		
		}
		
		// ObjectRelativeOffset is converted by this object's own transform, not by the parent's.
		return (offset + transform.localToWorldMatrix.MultiplyVector(ObjectRelativeOffset));
	}
	
}
