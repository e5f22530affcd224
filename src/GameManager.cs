/*
 * Scene controller for the game session. Awake publishes the instance and reads the table,
 * player-data and localization singletons. Start opens the main menu, subscribes ClockTimeChange
 * to the clock tick and schedules repeating ads. Currency changes write PlayerData at once and
 * then tween the main-menu counters, ending in RefreshInfoUI. The queries are linear scans over
 * PlayerData's room and node lists, several with single-pass random picks. On each tick
 * ClockTimeChange runs the daily report at clock 0, periodic room earnings, and hints for rooms
 * whose required room is missing.
 */
using Lean.Touch;
using System;
using System.Collections;
using TinyFrameWork;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null before this object's Awake runs, and the last instance to
    /// wake wins.
    /// </summary>
    public static GameManager Instance;
    private GameObject mRoomContent;
    private LeanTouch mLeanTouch;

    public Camera SceneCamera;
    public Camera UICamera;
    public bool GameCenterState = false;

    private void Awake()
    {
        Instance = this;
        // Only the side effects matter here. Reading LocalizeManager.Instance creates it and loads
        // the language table, and the other two singletons are read the same way.
        TableManager table = TableManager.Instance;
        PlayerData user = PlayerData.Instance;
        LocalizeManager local = LocalizeManager.Instance;

        // Looks for "room" under the "SceneWorld" root and is null if it is absent.
        mRoomContent = GameCommon.FindScene("room");
        // mLeanTouch stays null when no object named "Lean Touch" exists.
        GameObject leantouchObj = GameObject.Find("Lean Touch");
        if (leantouchObj != null)
        {
            mLeanTouch = leantouchObj.GetComponent<LeanTouch>();
        }
    }

    // Use this for initialization
    void Start()
    {
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIMainMenu, null);
        // From here on ClockTimeChange runs on every clock tick.
        TimeManager.Instance.TickClockChangeAction += ClockTimeChange;
        if (PlayerData.Instance.tutorial)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIWelcome, null);
        }

        // Called by method name, so renaming ShowNoramlAds stops it with no compile error. The
        // first call comes after 30 seconds, then one every 300 seconds.
        InvokeRepeating("ShowNoramlAds", 30.0f, 300.0f);
        UpdateZoom();
    }

    public void UpdateZoom()
    {
        //根据height设置zoommax
        if (PlayerData.Instance.height > 10 && SceneCamera != null)
        {
            var smoothCamera = SceneCamera.GetComponent<LeanCameraZoomSmooth>();
            if (smoothCamera != null)
            {
                // The limit starts at 3.5 and grows 0.2 per unit of height above 10, capped at 15.
                // Height 20 gives 5.5, and height 68 would give 15.1 and is capped. Heights of 10
                // or less leave the component's value alone.
                smoothCamera.ZoomMax = Mathf.Min((PlayerData.Instance.height - 10) * 0.2f + 3.5f, 15.0f);
            }
        }
    }

    public void ShowNoramlAds()
    {
        // Only removeAd equal to 1 suppresses the ad; any other value shows it.
        if (PlayerData.Instance.removeAd == 1)
            return;
        AdUtil.Instance.ShowFullAds();
    }

    /// <summary>
    /// Minutes aren't wrapped into hours: 125 gives "02:05" and 3700 gives "61:40".
    /// </summary>
    public static string FormatTimeBySecond(int n)
    {
        int m = n / 60;
        string mstr = m < 10 ? "0" + m : "" + m;
        int s = n % 60;
        string sstr = s < 10 ? "0" + s : "" + s;
        return mstr + ":" + sstr;
    }

    public void OnApplicationPause()
    {
        Debug.Log("OnApplicationPause");
        PlayerData.SaveGameData();
    }

    public static int GetCostDiamondByTime(int time)
    {
        // Rounds up to whole 30-unit blocks: 1–30 cost 1, 31–60 cost 2, 61 costs 3. Zero or
        // negative time costs nothing.
        if (time <= 0)
            return 0;
        return (time - 1) / 30 + 1;
    }

    public PropsNode GetNearPropsNodeTarget(Vector3 target)
    {
        // Returns the first node in list order within 10 units, not the nearest one.
        foreach (var p in PlayerData.Instance.sPropsNodes)
        {
            if (Vector3.Distance(p.position, target) < 10f)
            {
                return p;
            }
        }
        return null;
    }

    public static float AlignNumWithUnit(float x, float unit)
    {
        // Adds 20, then truncates to a multiple of unit: x 85 with unit 50 gives (int)2.1 = 2, so
        // 100. The cast truncates toward zero, so x −100 gives (int)−1.6 = −1, so −50.
        int a = (int)((x + 20) / unit);
        return a * unit;
    }

    public static string GetYearTimeFormat()
    {
        var data = PlayerData.Instance;
        // ClockTimeChange also stores this string in lastHintTime as a once-per-game-day marker.
        return string.Format(TableManager.GetString("time"), data.year, data.month, data.day);
    }

    public static bool isChineseLanguage()
    {
        // A saved "lang" preference overrides the system language. Without one, any system
        // language whose name contains "Chinese" counts.
        var str = PlayerPrefs.GetString("lang", string.Empty);
        if (string.IsNullOrEmpty(str))
        {
            if (Application.systemLanguage.ToString().Contains("Chinese"))
            {
                return true;
            }
            return false;
        }
        if (str.Equals("zh"))
        {
            return true;
        }
        return false;
    }

    public static string GetLanguage()
    {
        Debug.Log("lang=" + Application.systemLanguage.ToString());
        // Kept when a system language matches none of the names checked below.
        string lang = "en";
        string str = PlayerPrefs.GetString("lang", string.Empty);
        if (!string.IsNullOrEmpty(str))
        {
            lang = str;
        }
        else
        {
            string ss = Application.systemLanguage.ToString();
            if (ss.Contains("Chinese"))
            {
                lang = "zh";
            }
            else if (ss.Contains("English"))
            {
                lang = "en";
            }
            else if (ss.Contains("German"))
            {
                lang = "de";
            }
            else if (ss.Contains("French"))
            {
                lang = "fr";
            }
            else if (ss.Contains("Italian"))
            {
                lang = "it";
            }
            else if (ss.Contains("Spanish"))
            {
                lang = "es";
            }
            // Only a detected language is written, so later calls and isChineseLanguage read the
            // stored code without detecting again.
            PlayerPrefs.SetString("lang", lang);
        }
        return lang;
    }

    public static string FormatSecondTime(int time)
    {
        int mm = time / 60;
        int ss = time % 60;
        // Gives the same output as FormatTimeBySecond for non-negative input, padded through
        // PadLeft.
        return mm.ToString().PadLeft(2, '0') + ":" + ss.ToString().PadLeft(2, '0');
    }


    /// <summary>
    /// PlayerData changes at once, and the label only animates from the old value to the new. A
    /// zero amount returns with no animation or sound. A negative amount subtracts with no lower
    /// bound here; CheckCash is the separate balance test.
    /// </summary>
    public void AddCash(int cash, bool sound = true)
    {
        if (cash == 0)
            return;
        int oldValue = PlayerData.Instance.cash;
        int newValue = PlayerData.Instance.cash + cash;
        GameObject target = UIMainMenu.Instance.mCash.gameObject;
        PlayerData.Instance.cash = PlayerData.Instance.cash + cash;
        Hashtable data = new Hashtable();
        data.Add("from", oldValue);
        data.Add("to", newValue);
        // With sound the count-up lasts 1 second, without it 0.1 seconds.
        data.Add("time", sound ? 1 : 0.1f);
        // iTween sends OnValueChange to the counter's object with the tweened value as it runs,
        // then RefreshInfoUI to this object, which redraws the main menu from PlayerData.
        data.Add("onupdate", "OnValueChange");
        data.Add("onupdatetarget", target);
        data.Add("oncomplete", "RefreshInfoUI");
        data.Add("oncompletetarget", gameObject);
        iTween.ValueTo(target, data);

        if (sound)
            SoundManager.Instance.PlaySound("cash");
    }

    /// <summary>
    /// Same flow as AddCash, with a fixed 1.5-second tween and the sound always played.
    /// </summary>
    public void AddStar(int star)
    {
        if (star == 0)
            return;
        int oldValue = PlayerData.Instance.star;
        int newValue = PlayerData.Instance.star + star;
        GameObject target = UIMainMenu.Instance.mStar.gameObject;
        PlayerData.Instance.star += star;
        Hashtable data = new Hashtable();
        data.Add("from", oldValue);
        data.Add("to", newValue);
        data.Add("time", 1.5f);
        data.Add("onupdate", "OnValueChange");
        data.Add("onupdatetarget", target);
        data.Add("oncomplete", "RefreshInfoUI");
        data.Add("oncompletetarget", gameObject);
        iTween.ValueTo(target, data);
        SoundManager.Instance.PlaySound("cash");
    }

    /// <summary>
    /// Same flow as AddStar, applied to the diamond balance and its counter.
    /// </summary>
    public void AddDiamond(int diamond)
    {
        if (diamond == 0)
            return;
        int oldValue = PlayerData.Instance.diamond;
        int newValue = PlayerData.Instance.diamond + diamond;
        GameObject target = UIMainMenu.Instance.mDiamond.gameObject;
        PlayerData.Instance.diamond += diamond;
        Hashtable data = new Hashtable();
        data.Add("from", oldValue);
        data.Add("to", newValue);
        data.Add("time", 1.5f);
        data.Add("onupdate", "OnValueChange");
        data.Add("onupdatetarget", target);
        data.Add("oncomplete", "RefreshInfoUI");
        data.Add("oncompletetarget", gameObject);
        iTween.ValueTo(target, data);
        SoundManager.Instance.PlaySound("cash");
    }

    /// <summary>
    /// An exact balance is enough: cash equal to the amount returns true.
    /// </summary>
    public bool CheckCash(int cash)
    {
        if (PlayerData.Instance.cash < cash)
            return false;
        return true;
    }

    public bool CheckDiamond(int diamond)
    {
        if (PlayerData.Instance.diamond < diamond)
            return false;
        return true;
    }

    public int GetStarNum()
    {
        return PlayerData.Instance.star;
    }

    public void RefreshInfoUI()
    {
        UIMainMenu.Instance.RefreshInfoUI();
    }

    /// <summary>
    /// Gives the room's position in its row counted from the left, by counting rooms whose locY is
    /// within 1 of it and whose locX is smaller. Three rooms on one row at x 0, 10 and 20 get
    /// indices 0, 1 and 2. An unknown ID also returns 0.
    /// </summary>
    public int GetRoomIndexbyRoomID(int roomID)
    {
        int index = 0;
        RoomData roomData = null;
        foreach (RoomData m in PlayerData.Instance.sRoomDatas)
        {
            if (m.RoomID == roomID)
            {
                roomData = m;
                break;
            }
        }

        if (roomData == null)
            return index;

        foreach (var m in PlayerData.Instance.sRoomDatas)
        {
            if (m.RoomID != roomID && Mathf.Abs(m.locY - roomData.locY) < 1f && m.locX < roomData.locX)
            {
                index++;
            }
        }
        return index;
    }

    public RoomData GetRoombyRoomID(int roomID)
    {
        RoomData roomData = null;
        foreach (RoomData m in PlayerData.Instance.sRoomDatas)
        {
            if (m.RoomID == roomID)
            {
                roomData = m;
                break;
            }
        }
        return roomData;
    }

    public static int GetCostWhenAddFloor(int floor)
    {
        // Linear in the floor number: floor 3 costs 1000 and floor 5 costs 5000.
        return (floor - 3) * 2000 + 1000;
    }

    public static int GetCostDiamondWhenAddFloor(int floor)
    {
        // Grows with the square of the distance from floor 7: floor 7 costs 0, floor 8 costs 10
        // and floor 10 costs 90.
        return (floor - 7) * (floor - 7) * 10;
    }

    public static int GetCostWhenAddCell(int cell)
    {
        // cell / 10 is integer division, so the second term steps every ten cells. Cell 25 costs
        // 6*200 + 0*300 = 1200, and cell 30 costs 11*200 + 1*300 = 2500.
        return (cell - 19) * 200 + (cell / 10 - 2) * 300;
    }

    /// <summary>
    /// Single-pass uniform pick. Range(0, k) returns 0..k−1, so the k-th visitor node replaces the
    /// current choice with probability 1/k. Returns null when there is no visitor node.
    /// </summary>
    public PropsNode GetRandomVistorNode()
    {
        int index = 0;
        PropsNode ret = null;
        foreach (PropsNode node in PlayerData.Instance.sPropsNodes)
        {
            if (node.peepType == PeepType.visitor)
            {
                index++;
                if (UnityEngine.Random.Range(0, index) == 0)
                {
                    ret = node;
                }
            }
        }
        return ret;
    }

    public int GetVisitorNodeCnt()
    {
        int ret = 0;
        foreach (PropsNode node in PlayerData.Instance.sPropsNodes)
        {
            if (node.peepType == PeepType.visitor)
            {
                ret++;
            }
        }
        return ret;
    }

    public int GetHotelRoomCnt()
    {
        int ret = 0;
        foreach (var room in PlayerData.Instance.sRoomDatas)
        {
            // Counts rooms whose code lies in 200–299.
            if (room.code < 300 && room.code >= 200)
            {
                ret++;
            }
        }
        return ret;
    }

    /// <summary>
    /// Uses the same single-pass uniform pick as GetRandomVistorNode, over all nodes.
    /// </summary>
    public PropsNode GetRandomNode()
    {
        int index = 0;
        PropsNode ret = null;
        foreach (PropsNode node in PlayerData.Instance.sPropsNodes)
        {
            index++;
            if (UnityEngine.Random.Range(0, index) == 0)
            {
                ret = node;
            }
        }
        return ret;
    }

    /// <summary>
    /// Limits the pick to visitor nodes whose room code lies strictly between 100 and 200. Each
    /// node triggers a linear room lookup, and nodes whose room isn't found are skipped.
    /// </summary>
    public PropsNode GetRandomRestaurantNode()
    {
        int index = 0;
        PropsNode ret = null;
        foreach (PropsNode node in PlayerData.Instance.sPropsNodes)
        {
            if (node.peepType == PeepType.visitor)
            {
                RoomData room = GetRoombyRoomID(node.RoomID);
                if ((room != null) && (room.code > 100) && (room.code < 200))
                {
                    index++;
                    if (UnityEngine.Random.Range(0, index) == 0)
                    {
                        ret = node;
                    }
                }
            }
        }
        return ret;
    }

    public int GetRoomCodeByRoomID(int id)
    {
        foreach (RoomData room in PlayerData.Instance.sRoomDatas)
        {
            if (room.RoomID == id)
            {
                return room.code;
            }
        }
        // Returns 0 when no room has the ID.
        return 0;
    }

    /// <summary>
    /// Uniform pick among the room's nodes whose position type isn't sleep; null when there are
    /// none.
    /// </summary>
    public PropsNode GetHotelSeatbyRoomId(int id)
    {
        int index = 0;
        PropsNode ret = null;
        foreach (PropsNode node in PlayerData.Instance.sPropsNodes)
        {
            if ((node.RoomID == id) && (node.positionType != PositionType.sleep))
            {
                index++;
                if (UnityEngine.Random.Range(0, index) == 0)
                {
                    ret = node;
                }
            }
        }
        return ret;
    }

    public void TryRateApp()
    {
        // Only the day of the month is stored, so the prompt shows at most once per such day. A
        // call on the same day number a month later, with no call in between, is skipped too.
        string day = DateTime.Now.Day + "";
        string lastday = PlayerPrefs.GetString("rateday", string.Empty);
        if (day.Equals(lastday))
        {
            return;
        }
        PlayerPrefs.SetString("rateday", day);
        // The rating window opens two seconds later through UIManager.
        UIManager.GetInstance().ShowWindowDelay(2.0f, WindowID.WindowID_UIRate, null);
    }

    public void OpenRateAppUrl()
    {
        // Opens this app's store listing through a market: URI.
        Application.OpenURL("market://details?id=com.example.hotel");
    }
    
    /// <summary>
    /// Reports a window as open when the build control is shown or when more than one window is in
    /// the shown list; a single shown window counts as none.
    /// </summary>
    public bool isAnyWindowShow()
    {
        if (UIBuildControl.Instance != null && UIBuildControl.Instance.isShown)
        {
            return true;
        }

        //UIPrefabRoom 和UIPrefabPeople不处理
        if (UIManager.GetInstance().shownWindows.Count == 2)
        {
            if (UIRoomInfo.Instance != null && UIRoomInfo.Instance.isShown) { }
            else if (UIPeopleInfo.Instance != null && UIPeopleInfo.Instance.isShown) { }
        }
        
        //其他类型就提前结束
        if (UIManager.GetInstance().shownWindows.Count > 1)
        {
            return true;
        }
        return false;
    }

    public void ClockTimeChange()
    {
        // Clock 0 is the daily rollover. Because this branch comes first, the every-30 earnings
        // pass doesn't also run at 0.
        if (PlayerData.Instance.clock == 0)
        {
            foreach (var r in PlayerData.Instance.sRoomDatas)
            {
                // Each room's earn and other move into the report totals and reset to zero. Rooms
                // with a config row also add its rent, which must parse as an integer or int.Parse
                // throws.
                PlayerData.Instance.reortEarn += r.earn;
                PlayerData.Instance.reportOther += r.other;
                r.earn = 0;
                r.other = 0;
                if (TableManager.Instance.mRoomInfoConfig.ContainsKey(r.code + String.Empty))
                {
                    var dic = TableManager.Instance.mRoomInfoConfig[r.code + String.Empty];
                    int rent = int.Parse(dic["rent"]);
                    PlayerData.Instance.reortRent += rent;
                }
            }
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIReport, null);
        }
        else if (PlayerData.Instance.clock % 30 == 0)
        {
            foreach (var r in PlayerData.Instance.sRoomDatas)
            {
                if (!TableManager.Instance.mRoomInfoConfig.ContainsKey(r.code + String.Empty))
                {
                    continue;
                }

                // Rooms with time above zero are skipped here and in the hint pass below.
                if (r.time > 0)
                {
                    continue;
                }

                float time_factor = 1.0f;
                //是小房间（健身房、游泳池等）
                if (r.code < 99)
                {
                    // Codes below 99 earn 2.5 times as much per pass.
                    time_factor = 2.5f;
                }

                var dic = TableManager.Instance.mRoomInfoConfig[r.code + String.Empty];
                int today = int.Parse(dic["today"]);
                if (today == 0)
                {
                    continue;
                }

                int start = int.Parse(dic["start"]);
                int end = int.Parse(dic["end"]);
                // Earnings accrue only while the clock is inside the room's start–end window, both
                // ends inclusive.
                if (PlayerData.Instance.clock <= end && PlayerData.Instance.clock >= start)
                {
                    // A random float between 5% and 40% of today, times the factor, then
                    // truncated. Today 100 gives 5–40, or 12–100 with the 2.5 factor.
                    int earn = (int)UnityEngine.Random.Range(0.05f * today * time_factor, 0.4f * today * time_factor);
                    r.earn += earn;
                }
            }
            UIRoomInfo.RefreshUIRoomInfo();
        }

        // Hints fire at clock 600, 720 and so on up to 1200 (multiples of 120 strictly between 540
        // and 1260), and only when no window is open. This check follows the branches above, so at
        // 600 both earnings and a hint can happen.
        if (PlayerData.Instance.clock > 540
            && PlayerData.Instance.clock < 1260
            && PlayerData.Instance.clock % 120 == 0
            && !isAnyWindowShow())
        {
            // index starts at 1, so the first candidate is always taken (Range(0,1) is 0) and the
            // k-th replaces it with probability 1/k.
            int index = 1;
            RoomData selectRoomData = null;
            foreach (var r in PlayerData.Instance.sRoomDatas)
            {
                if (r.code <= 0)
                {
                    continue;
                }

                if (r.time > 0)
                {
                    continue;
                }

                if (TableManager.Instance.mRoomInfoConfig.ContainsKey(r.code + String.Empty))
                {
                    var dic = TableManager.Instance.mRoomInfoConfig[r.code + String.Empty];
                    // A "need" that is empty or "0" means the room requires no other room.
                    if (!String.IsNullOrEmpty(dic["need"]) && !dic["need"].Equals("0"))
                    {
                        int needCode = int.Parse(dic["need"]);
                        bool hasRoom = false;
                        foreach (var room in PlayerData.Instance.sRoomDatas)
                        {
                            if (room.code == needCode)
                            {
                                hasRoom = true;
                                break;
                            }
                        }

                        // A room is a candidate when no room with the required code exists and it
                        // hasn't been hinted on the current game date.
                        if (!hasRoom && !r.lastHintTime.Equals(GetYearTimeFormat()))
                        {
                            //相同房间列表随机选择一个
                            if (UnityEngine.Random.Range(0, index) == 0)
                            {
                                selectRoomData = r;
                            }
                            index++;
                        }
                    }
                }
            }

            if(selectRoomData != null)
            {
                // Stamping the date stops the same room from being hinted again that game day.
                // removeDay drops by one with each hint.
                selectRoomData.lastHintTime = GetYearTimeFormat();
                selectRoomData.removeDay--;
                var hintData = new ShowWindowData();
                hintData.data = selectRoomData;
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIHint, hintData);
            }
        }
    }
}
