// Stand-in for Lean Touch (the library can't be had here): LeanTouch is an empty component;
// LeanCameraZoomSmooth keeps the zoom within [ZoomMin, ZoomMax] and puts it in its camera's
// orthographicSize. SetZoom is what a pinch would ask for (the player's `zoom` command).
using UnityEngine;

namespace Lean.Touch
{
    public class LeanTouch : MonoBehaviour
    {
    }

    public class LeanCameraZoomSmooth : MonoBehaviour
    {
        public Camera Camera;
        public float Zoom = 1.6f;
        public float ZoomMin = 1.0f;
        public float ZoomMax = 3.5f;

        public void SetZoom(float wanted)
        {
            Zoom = Mathf.Clamp(wanted, ZoomMin, ZoomMax);
        }

        void LateUpdate()
        {
            if (Camera == null)
            {
                Camera = GetComponent<Camera>();
            }
            if (Camera != null)
            {
                Camera.orthographicSize = Zoom;
            }
        }
    }
}
