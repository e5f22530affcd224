// Stand-in for iTween (the library can't be had here): only ValueTo. Each call adds an iTween
// component that moves a value from `from` to `to` over `time` seconds, sends `onupdate` with the
// value to `onupdatetarget` every frame (the last one with `to`), then sends `oncomplete` once to
// `oncompletetarget` and removes itself. Targets default to the tweened object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    float mFrom;
    float mTo;
    float mTime = 1f;
    float mElapsed;
    bool mDone;
    string mOnUpdate;
    GameObject mUpdateTarget;
    string mOnComplete;
    GameObject mCompleteTarget;

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.mFrom = args.Contains("from") ? Convert.ToSingle(args["from"]) : 0f;
        tween.mTo = args.Contains("to") ? Convert.ToSingle(args["to"]) : 0f;
        tween.mTime = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.mOnUpdate = args["onupdate"] as string;
        tween.mUpdateTarget = (args["onupdatetarget"] as GameObject) ?? target;
        tween.mOnComplete = args["oncomplete"] as string;
        tween.mCompleteTarget = (args["oncompletetarget"] as GameObject) ?? target;
    }

    void Update()
    {
        if (mDone)
        {
            return;
        }
        mElapsed += Time.deltaTime;
        float t = mTime > 0 ? Mathf.Min(mElapsed / mTime, 1f) : 1f;
        if (mOnUpdate != null)
        {
            mUpdateTarget.SendMessage(mOnUpdate, mFrom + (mTo - mFrom) * t);
        }
        if (t >= 1f)
        {
            mDone = true;
            if (mOnComplete != null)
            {
                mCompleteTarget.SendMessage(mOnComplete);
            }
            Destroy(this);
        }
    }
}
