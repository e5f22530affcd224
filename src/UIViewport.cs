/*
 * Makes this camera render only the screen area spanned by two world-space markers as seen through
 * sourceCamera. Its orthographic size is scaled to that area's height.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;

	public Transform topLeft;

	public Transform bottomRight;

	public float fullSize = 1f;

	private Camera mCam;

	private void Start()
	{
		this.mCam = GetComponent<Camera>();
		if (this.sourceCamera == null)
		{
			// Falls back to the main camera when none is assigned.
			this.sourceCamera = Camera.main;
		}
	}

	private void LateUpdate()
	{
		if (this.topLeft != null && this.bottomRight != null)
		{
			if (this.topLeft.gameObject.activeInHierarchy)
			{
				Vector3 topLeftPoint = this.sourceCamera.WorldToScreenPoint(this.topLeft.position);
				Vector3 bottomRightPoint = this.sourceCamera.WorldToScreenPoint(this.bottomRight.position);
				// Screen y grows upward, so the rect's bottom edge comes from bottomRight and its
				// height from topLeft.y minus bottomRight.y. Dividing by the screen size gives
				// normalized viewport values.
				Rect rect = new Rect(topLeftPoint.x / Screen.width, bottomRightPoint.y / Screen.height, (bottomRightPoint.x - topLeftPoint.x) / Screen.width, (topLeftPoint.y - bottomRightPoint.y) / Screen.height);
				// With fullSize 1 and a region half the screen tall, the size becomes 0.5.
				float size = this.fullSize * rect.height;
				if (rect != this.mCam.rect)
				{
					this.mCam.rect = rect;
				}
				if (this.mCam.orthographicSize != size)
				{
					this.mCam.orthographicSize = size;
				}
				this.mCam.enabled = true;
			}
			else
			{
				// Hiding the top-left marker turns this camera off.
				this.mCam.enabled = false;
			}
		}
	}
}
