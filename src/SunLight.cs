/*
 * Tints a sprite with a warm colour whose alpha follows the in-game clock, updated on each clock
 * change strictly between 6:00 and 19:00.
 */
using UnityEngine;

public class SunLight : MonoBehaviour
{
    private SpriteRenderer mSpriteRender;
    private Color mColor = new Color(1f, 0.9f, 0.8f, 0);
    private int mStartTime = 6 * 60;
    private int mEndTime = 19 * 60;
    // Use this for initialization
    void Awake()
    {
        mSpriteRender = this.GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        TimeManager.Instance.TickClockChangeAction += SunLightChange;
    }

    void SunLightChange()
    {
        if (PlayerData.Instance.clock > mStartTime && PlayerData.Instance.clock < mEndTime)
        {
            // Distance from 780, the length of the daylight span. At 10:00 (600), offset is 180
            // and t is 180 * 0.4 / 255 ≈ 0.28, which becomes 0.18 after the shift and clamp.
            int offset = Mathf.Abs(PlayerData.Instance.clock - (mEndTime - mStartTime));
            float t = offset * 0.4f / 255f;
            t = Mathf.Clamp(t - 0.1f, 0f, 0.3f);
            mColor.a = t;
            mSpriteRender.color = mColor;
        }
    }
}
