/*
 * Fades the alpha of a black sprite on each clock tick, with thresholds at clock 18*60 and
 * 7*60+30. Alpha rises after the first threshold, holds at 0.7 below 120, and falls back to 0 by
 * the second.
 */
using UnityEngine;

public class MoonLight : MonoBehaviour
{
    private SpriteRenderer mSpriteRender;
    //夕阳颜色
    private Color mColor = new Color(0.0f, 0.0f, 0.0f, 0);

    //夕阳开始时间
    private int mStartTime = 18 * 60;
    //夕阳结束时间
    private int mEndTime = 7 * 60 + 30;

    private void Awake()
    {
        mSpriteRender = GetComponent<SpriteRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        TimeManager.Instance.TickClockChangeAction += MoonLightChange;
    }

    private void MoonLightChange()
    {
        if (PlayerData.Instance.clock > mStartTime)
        {
            // Clock 1200 gives 120 * 0.8 / 255 ≈ 0.38, and the 0.7 cap is reached near clock 1304.
            float a = Mathf.Min((PlayerData.Instance.clock - mStartTime) * 0.8f / 255, 0.7f);
            mColor.a = a;
            mSpriteRender.color = mColor;
        }
        else if (PlayerData.Instance.clock < 2 * 60)
        {
            mColor.a = 0.7f;
            mSpriteRender.color = mColor;
        }
        else if (PlayerData.Instance.clock < mEndTime)
        {
            // From clock 120 the 0.7 cap holds until about 252, then alpha falls to 0 at 450.
            // Between 450 and 1080 nothing is set, so the last alpha stays.
            float a = Mathf.Min(0.7f, Mathf.Max((mEndTime - PlayerData.Instance.clock) * 0.9f / 255, 0));
            mColor.a = a;
            mSpriteRender.color = mColor;
        }
    }
}
