// Stand-in for NGUI's tweens (NGUI can't be had here): UITweener moves a factor between 0 and 1 by
// Time.deltaTime / duration each Update (Once stops at the end, Loop wraps, PingPong bounces);
// TweenAlpha applies it to the widget's alpha, TweenPosition to transform.localPosition.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;

    float mFactor;
    float mDirection = 1f;

    public void ResetToBeginning()
    {
        mFactor = mDirection > 0 ? 0f : 1f;
        OnUpdate(mFactor);
    }

    public void PlayForward()
    {
        mDirection = 1f;
        enabled = true;
    }

    public void PlayReverse()
    {
        mDirection = -1f;
        enabled = true;
    }

    protected virtual void Update()
    {
        // Steps on Time.deltaTime only, with no delay or curve, whereas NGUI's tweener ignores the
        // time scale by default and steps on real time.
        mFactor += duration > 0 ? mDirection * Time.deltaTime / duration : mDirection;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
            else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 2f - mFactor;
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mDirection = -mDirection;
            }
        }
        mFactor = Mathf.Clamp01(mFactor);
        OnUpdate(mFactor);
        if (style == Style.Once && (mFactor >= 1f && mDirection > 0 || mFactor <= 0f && mDirection < 0))
        {
            enabled = false;
        }
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = from + (to - from) * factor;
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}
