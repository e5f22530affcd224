using UnityEngine;

/// <summary>
/// Drives the game clock and calendar and raises tick, day and minute events.
/// </summary>
public class TimeManager : MonoBehaviour {

    [Tooltip("The Action that will be performed at a regular interval defined by Rate")]
    public System.Action TickAction;
    public System.Action TickOneDayStartAction;
    public System.Action TickClockChangeAction;

    public static float Rate = 1f;
    /// <summary>
    /// Use this to track the Time that has passed until next Tick since last Tick
    /// </summary>
    public static float tickTime;
    public float tickTmp = 0;

    public static TimeManager Instance;

    public bool isPause;
    [HideInInspector]
    public float tickRate = 1;

    /// <summary>
    /// Real seconds per game minute: 0.4 by day, 0.04 at night.
    /// </summary>
    public const float NormalRate = 0.4f;
    public const float FastRate = 0.04f;


    /// <summary>
    /// Indexed by month 1 to 12; entry 0 is unused. February always has 28 days.
    /// </summary>
    public int[] sMonthMax = new int[] { 0, 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

    void Awake()
    {
        tickTime = 0;
        tickTmp = 0;
        Instance = this;
    }

    void Update()
    {
        if(isPause)
        {
            return;
        }
        tickTime += Time.deltaTime;
        // check if time has passed Rate
        if (tickTime >= Rate)
        {
            // call the Tick action if it is set
            if (TickAction != null)
            {
                TickAction();
            }
            //We don't reset tickTime to zero because if and when a Tick's duration
            //exceeds Rate as it might lead to holes in In-Game Time
            tickTime -= Rate;
        }
        TickSecond();

    }

    private void TickSecond()
    {
        tickTmp += Time.deltaTime;
        // Nights before 06:00 and after 22:00 run ten times faster.
        if (PlayerData.Instance.clock < 6 * 60 || PlayerData.Instance.clock > 22 * 60)
        {
            tickRate = FastRate;
        }
        else
        {
            tickRate = NormalRate;
        }
        // At most one game minute advances per frame, so slow frames let the clock lag.
        if (tickTmp >= tickRate)
        {
            tickTmp -= tickRate;
            AddOneMiniteToClock();
        }
    }

    void AddOneMiniteToClock()
    {
        PlayerData.Instance.clock += 1;
        if (PlayerData.Instance.clock >= 24 * 60)
        {
            // The day event fires after month and year roll over, so handlers see a valid date.
            PlayerData.Instance.clock = 0;
            PlayerData.Instance.day += 1;


            if (PlayerData.Instance.day > sMonthMax[PlayerData.Instance.month])
            {
                PlayerData.Instance.day = 1;
                PlayerData.Instance.month += 1;

                if (PlayerData.Instance.month > 12)
                {
                    PlayerData.Instance.month = 1;
                    PlayerData.Instance.year += 1;
                }
            }
            if (TickOneDayStartAction != null)
            {
                TickOneDayStartAction();
            }


        }

        // Fires every minute, after any day change.
        if (TickClockChangeAction != null)
        {
            TickClockChangeAction();
        }
    }


}
