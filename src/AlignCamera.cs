/*
 * Keeps this object's local position inside a rectangle every frame. Both the lower and upper
 * edges shift with the zoom of the LeanCameraZoomSmooth on the same object, and the upper edges
 * also grow with the map size in PlayerData.
 */
using Lean.Touch;
using UnityEngine;

public class AlignCamera : MonoBehaviour
{	
	private LeanCameraZoomSmooth leanZoom;
	private Vector3 mTmpPos = Vector3.zero;
	public Vector3 LocalPosition
	{
		set
		{
			gameObject.transform.localPosition = value;
		}
		
		get
		{
			return gameObject.transform.localPosition;
		}
	}
	
	/// <summary>
	/// Lower edges when zoom equals baseSize; zooming shifts them by fX and fY.
	/// </summary>
	private float MinY = -288;
	private float MinX = -1200;
	
	private float baseSize = 1.6f;
	private float curSize = 1.6f;
	
	private float UnitX = 1000;
	private float UnitY = 562;
	
	private void Awake()
	{
		leanZoom = gameObject.GetComponent<LeanCameraZoomSmooth>();
	}
	
	void Start ()
	{
	    
	}
	
	void Update ()
	{
		// Example: Zoom 2.1 gives fX = 0.5 * 1000 = 500 and fY = 281, so x may not drop below
		// -700. Width 5 puts MaxX at 800 + 500.
		float fX = (leanZoom.Zoom - baseSize) * UnitX;
		float fY = (leanZoom.Zoom - baseSize) * UnitY;
		float MaxX =(PlayerData.Instance.width+3)*100;
		float MaxY = PlayerData.Instance.height*300;
		// Each axis is clamped on its own, and each check rereads the position, so an earlier x
		// clamp is kept when y is clamped.
		if(LocalPosition.x < MinX + fX)
		{
			mTmpPos.x = MinX + fX;
			mTmpPos.y = LocalPosition.y;
			LocalPosition = mTmpPos;
		}
		
		if(LocalPosition.x > MaxX + fX)
		{
			mTmpPos.x = MaxX + fX;
			mTmpPos.y = LocalPosition.y;
			LocalPosition = mTmpPos;
		}
		
		if(LocalPosition.y < MinY + fY)
		{
			mTmpPos.x = LocalPosition.x;
			mTmpPos.y = MinY + fY;
			LocalPosition = mTmpPos;
		}
		
		if(LocalPosition.y > MaxY +fY)
		{
			mTmpPos.x = LocalPosition.x;
			mTmpPos.y = MaxY +fY;
			LocalPosition = mTmpPos;
		}
		
		
	}
}
