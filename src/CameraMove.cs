/*
 * Tracks the first touch each frame and logs where it began and where it ended; the stored
 * positions are not read elsewhere in this class.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {

    public struct InputPhase
    {
        public TouchPhase phase;
        public Vector3 position;
    }

    Vector3 m_PositionBegan=Vector3.zero;
        Vector3 m_PostionEnd = Vector3.zero;


	// Update is called once per frame
	void LateUpdate () {
        // Runs in LateUpdate, so it sees each frame's touch after every script's Update has run.
        InputPhase input = GetInputPhase();
        switch (input.phase) { 
            case TouchPhase.Began:
                TouchBegan(input.position);
                break;
            case TouchPhase.Ended:
                TouchEnd(input.position);
                break;
            case TouchPhase.Moved:
                Debug.Log("move");
                break;
        }
	}

    void TouchBegan(Vector3 pos)
    {
        m_PositionBegan = pos;
        Debug.Log("TouchBegan:"+m_PositionBegan);
    }
    void TouchEnd(Vector3 pos)
    { 
        m_PostionEnd=pos;
        Debug.Log("TouchEnd:" + m_PostionEnd);
    }


    InputPhase GetInputPhase()
    {
        // With no touches the phase is Canceled, which LateUpdate ignores.
        InputPhase p;
        p = new InputPhase();
        p.phase = TouchPhase.Canceled;
        if (Input.touchCount > 0)
        {
            // Only the first touch is read; further fingers are ignored.
            Touch touch = Input.touches[0];
            p.phase = touch.phase;
            p.position =touch.position;
        }
        return p;
    }
        
}
