/*
 * Runs the fixed main-menu HUD. On awake it sets the static Instance, attaches one click handler
 * to every path in sBtnPath, caches the resource labels and the clock parts, and subscribes to the
 * TimeManager clock-change event. Each clock change redraws the clock text and both hands. While
 * the window is shown, Update also redraws the hands every frame so the minute hand can creep
 * between ticks. ShowWindow fills the star, cash and diamond labels from PlayerData; values that
 * change while the menu stays open only appear after RefreshInfoUI runs again.
 */
using UnityEngine;

namespace TinyFrameWork
{
    public class UIMainMenu : UIBaseWindow
    {
        [HideInInspector]
        public UILabel mStar;
        [HideInInspector]
        public UILabel mCash;
        [HideInInspector]
        public UILabel mDiamond;
        [HideInInspector]
        public GameObject mRankBtn;

        private UILabel mTime;
        private UILabel mYear;

        private GameObject mHourPoint;
        private GameObject mMinutePoint;

        public static UIMainMenu Instance;

        [HideInInspector]
        public GameObject mFinger;

        /// <summary>
        /// Paths are relative to the window root. OnClickBtn dispatches on the clicked object's
        /// name, which is the last segment of its path, so renaming a child in the prefab breaks
        /// both the lookup here and the dispatch there.
        /// </summary>
        static string[] sBtnPath = new string[] { "Tablebtn/buildbtn", "Tablebtn/shopbtn", "Tablebtn/settingbtn", "Tablebtn/rankbtn",
            "info/cash/addcash","info/diamond/adddiamond","clock"};

        public override void InitWindowOnAwake()
        {
            // Each awake overwrites the static, so Instance refers to the most recently awakened
            // main menu.
            Instance = this;
            windowID = WindowID.WindowID_UIMainMenu;
            base.InitWindowOnAwake();

            windowData.windowType = UIWindowType.Fixed;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.None;

            // The handler is not removed anywhere in this class, and ClockRefreshAction runs on
            // every clock change whether or not the window is shown.
            TimeManager.Instance.TickClockChangeAction += ClockRefreshAction;

            foreach (string path in sBtnPath)
            {
                Transform mtran = GameUtility.FindDeepChild(this.gameObject, path);
                if (mtran == null)
                {
                    Debug.LogError(path + " 不存在");
                }
                UIEventListener.Get(mtran.gameObject).onClick = this.OnClickBtn;
            }
            mStar = GameUtility.FindDeepChild<UILabel>(this.gameObject, "info/people");
            mCash = GameUtility.FindDeepChild<UILabel>(this.gameObject, "info/cash");
            mDiamond = GameUtility.FindDeepChild<UILabel>(this.gameObject, "info/diamond");

            mTime = GameUtility.FindDeepChild<UILabel>(this.gameObject, "clock/time");
            mYear = GameUtility.FindDeepChild<UILabel>(this.gameObject, "clock/year");
            mHourPoint = GameUtility.FindDeepChild(this.gameObject, "clock/point1").gameObject;
            mMinutePoint = GameUtility.FindDeepChild(this.gameObject, "clock/point2").gameObject;
            // This first call draws the saved time before any clock-change event arrives. It needs
            // mTime, mYear and both hands, so it must stay after the lookups above.
            ClockRefreshAction();

            mRankBtn = GameUtility.FindDeepChild(this.gameObject, "Tablebtn/rankbtn").gameObject;

            // The finger is a hint placed under the button table. The first build-button click
            // hides it, and nothing in this class shows it again.
            mFinger = GameUtility.FindDeepChild(this.gameObject, "Tablebtn/finger").gameObject;
        }

        public override void ShowWindow()
        {
            base.ShowWindow();

            RefreshInfoUI();
        }

        void Update()
        {
            // Only the hand angles depend on isShown; the text clock is refreshed by the event
            // regardless.
            if (isShown)
            {
                clockPointRefresh();
            }
        }

        private void OnClickBtn(GameObject go)
        {
            // An unmatched name is ignored, and "clock" matches but does nothing.
            string name = go.name;
            if (name == "shopbtn")
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIShop);
            }
            else if (name == "buildbtn")
            {
                mFinger.SetActive(false);
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIBuild);
            }
            else if (name == "rankbtn")
            {
                // The leaderboard opens only when Social.localUser is authenticated; otherwise the
                // click has no effect.
                if (Social.localUser.authenticated)
                {
                    Social.ShowLeaderboardUI();
                }
            }
            else if (name == "clock")
            {
            }
            else if (name == "addcash")
            {
                // The add-cash and add-diamond buttons open the same shop window as the shop
                // button.
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIShop);
            }
            else if (name == "adddiamond")
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIShop);
            }
            else if (name == "settingbtn")
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_UISetting);
            }
        }

        public void ClockRefreshAction()
        {
            mYear.text = GameManager.GetYearTimeFormat();

            // The clock value is treated as a count of minutes. For example, 545 gives 9 hours and
            // 5 minutes.
            int curHour = PlayerData.Instance.clock / 60;
            int curMin = PlayerData.Instance.clock % 60;

            // Single digits get a leading zero, so 545 displays as "09:05".
            string h = curHour < 10 ? "0" + curHour : curHour.ToString();
            string m = curMin < 10 ? "0" + curMin : curMin.ToString();
            mTime.text = h + ":" + m;

            clockPointRefresh();
        }

        public void clockPointRefresh()
        {
            // Only the TimeManager is checked here; PlayerData.Instance is used unguarded.
            if (TimeManager.Instance == null) return;
            int curHour = PlayerData.Instance.clock / 60;
            int curMin = PlayerData.Instance.clock % 60;
            // The hour hand turns 30° per hour plus 0.5° per minute, and the minute hand 6° per
            // minute, so 9:05 gives 272.5° and 30°. Hours of 12 or more wrap naturally: 13:00
            // gives 390°, which looks the same as 30°.
            float angle1 = 30 * curHour + 0.5f * curMin; 
            float angle2 = 6 * curMin; 

            // This adds up to 6° of minute-hand travel in proportion to tickTmp over tickRate; for
            // example, 3 of 6 adds 3°.
            float lerptime = 6 * TimeManager.Instance.tickTmp / TimeManager.Instance.tickRate;
            // The angles are negated because a positive z rotation in Unity turns
            // counter-clockwise, and the hands must turn clockwise.
            mHourPoint.transform.localEulerAngles = new Vector3(0, 0, -angle1);  
            mMinutePoint.transform.localEulerAngles = new Vector3(0, 0, -angle2 - lerptime);  
        }

        public void RefreshInfoUI()
        {
            // Appending "" turns each number into its text.
            mStar.text = PlayerData.Instance.star + "";
            mCash.text = PlayerData.Instance.cash + "";
            mDiamond.text = PlayerData.Instance.diamond + "";
        }
    }
}
