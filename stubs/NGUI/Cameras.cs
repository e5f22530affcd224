// Stand-in for NGUI's UICamera and UIFollowTarget (NGUI can't be had here). UICamera keeps the
// statics the game reads: currentCamera (set to the camera of the last UICamera that woke) and
// mRayHitObject (the object under the pointer; nothing is hit here, so it stays null unless set).
// UIFollowTarget keeps its object over a target seen by the scene camera.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject mRayHitObject;
    public static Camera currentCamera;

    void Awake()
    {
        Camera cam = GetComponent<Camera>();
        if (cam != null)
        {
            currentCamera = cam;
        }
    }
}

public class UIFollowTarget : MonoBehaviour
{
    public Camera gameCamera;
    public Camera uiCamera;
    public Transform target;

    void LateUpdate()
    {
        if (gameCamera != null && uiCamera != null && target != null)
        {
            Vector3 screen = gameCamera.WorldToScreenPoint(target.position);
            transform.position = uiCamera.ScreenToWorldPoint(screen);
        }
    }
}
