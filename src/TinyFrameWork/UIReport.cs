/*
 * Shows the periodic financial report. ShowWindow saves the game, fills the labels from the
 * PlayerData report accumulators, computes the pending payout into tmpCash and the period total
 * into reportTotal, then zeroes the accumulators and pauses time. It also counts rooms as happy or
 * sad by whether their required room exists, then calls ShowReasonAndRating. HideWindow unpauses
 * time, credits tmpCash, resets the start cash and requests an app rating, so the payout depends
 * on ShowWindow having run first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TinyFrameWork
{
    public partial class UIReport : UIBaseWindow
    {

        UILabel mStartCashLabel;
        UILabel mEndCashLabel;
        UILabel mRentLabel;
        UILabel mEarnLabel;
        UILabel mCostLabel;

        UILabel mTimeLabel;

        UILabel mStarLabel;
        UILabel mSadLabel;
        UILabel mHappyLabel;

        /// <summary>
        /// ShowWindow computes this payout and HideWindow pays it, then zeroes it so a later hide
        /// without a new show adds 0.
        /// </summary>
        int tmpCash;

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_UIReport;
            base.InitWindowOnAwake();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.WithBg;
            mStartCashLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "startcash");
            mEndCashLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "endcash");
            mRentLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "rentcash");
            mEarnLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "earncash");
            mCostLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "buildcash");
            mTimeLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "year");
            mStarLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "star");
            mSadLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "sad");
            mHappyLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "happy");

            GameUtility.FindDeepChild<UILabel>(this.gameObject, "bg/name").text = LocalizeManager.GetString("budget.cash.title");
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "hint").text = LocalizeManager.GetString("budget.cash.toggle");
            // Keeps the text up to and including the first colon, so "Start: {x}" becomes
            // "Start:". Without a colon IndexOf returns -1, giving Substring(0, 0), an empty
            // label.
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "startcash/Label").text = LocalizeManager.GetString("budget.cash.start").Substring(0, LocalizeManager.GetString("budget.cash.start").IndexOf(":") + 1);
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "endcash/Label").text = LocalizeManager.GetString("budget.cash.summary").Substring(0, LocalizeManager.GetString("budget.cash.summary").IndexOf(":") + 1);
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "rentcash/Label").text = LocalizeManager.GetString("budget.cash.rrevs").Substring(0, LocalizeManager.GetString("budget.cash.rrevs").IndexOf(":") + 1);
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "buildcash/Label").text = LocalizeManager.GetString("budget.desc.exps").Substring(0, LocalizeManager.GetString("budget.desc.exps").IndexOf(":") + 1);
            InitReasonOnAwake();
        }
        public override void ShowWindow()
        {
            base.ShowWindow();
            // The save runs before the accumulators are zeroed below, so it holds this period's
            // figures.
            PlayerData.SaveGameData();

            // Rebuilt on every show so the current tax rate is appended, for example "(15%)".
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "earncash/Label").text = LocalizeManager.GetString("budget.cash.rexps").Substring(0, LocalizeManager.GetString("budget.cash.rexps").IndexOf(":") + 1) + "(" + PlayerData.Instance.tax + "%)";
            // An open build control is force-hidden before the report is shown.
            if (windowID != WindowID.WindowID_UIBuildControl && UIBuildControl.Instance != null && UIBuildControl.Instance.isShown)
            {
                UIBuildControl.Instance.HideForce();
            }

            mTimeLabel.text = GameManager.GetYearTimeFormat();
            mStartCashLabel.text = PlayerData.Instance.reortStartCash.ToString();
            mEndCashLabel.text = PlayerData.Instance.cash.ToString();
            mRentLabel.text = PlayerData.Instance.reortRent.ToString();
            // The displayed earnings include other income, but the payout below does not.
            mEarnLabel.text = (PlayerData.Instance.reortEarn + PlayerData.Instance.reportOther).ToString();
            mCostLabel.text = PlayerData.Instance.reortBuild.ToString();
            // The payout is earnings times tax percent plus rent, truncated. For example, earn
            // 1000, tax 15 and rent 200 give 150 + 200 = 350. Other income and build cost are not
            // part of it.
            tmpCash = (int)(PlayerData.Instance.reortEarn * 0.01f * PlayerData.Instance.tax + PlayerData.Instance.reortRent);
            // The total sums all four accumulators, including build cost.
            PlayerData.Instance.reportTotal = PlayerData.Instance.reortEarn + PlayerData.Instance.reportOther + PlayerData.Instance.reortRent + PlayerData.Instance.reortBuild;
            // The reset must follow the labels, the payout and the total; moved earlier, the
            // report would show zeros and pay nothing.
            PlayerData.Instance.reortEarn = 0;
            PlayerData.Instance.reortRent = 0;
            PlayerData.Instance.reortBuild = 0;
            PlayerData.Instance.reportOther = 0;
            // This uses the cash before the payout; HideWindow sets it again after crediting
            // tmpCash.
            PlayerData.Instance.reortStartCash = PlayerData.Instance.cash;

            mStarLabel.text = PlayerData.Instance.star + "";
            // Time stays paused until HideWindow.
            TimeManager.Instance.isPause = true;
       
            int happyNum = 0;
            int sadNum = 0;
            foreach (RoomData room in PlayerData.Instance.sRoomDatas)
            {
                // Rooms with code 0 or below, and codes missing from the room config, count as
                // neither happy nor sad.
                if (room.code <= 0) continue;
                if (TableManager.Instance.mRoomInfoConfig.ContainsKey(room.code + ""))
                {
                    Dictionary<string, string> dic = TableManager.Instance.mRoomInfoConfig[room.code + ""];
                    bool isEffect = true;
                    // An empty or "0" need means there is no requirement. Otherwise any room whose
                    // code equals the need satisfies it, and int.Parse throws FormatException on
                    // non-numeric text.
                    if (!string.IsNullOrEmpty(dic["need"]) && dic["need"] != "0")
                    {
                        isEffect = false;
                        int id = int.Parse(dic["need"]);
                        foreach (RoomData r in PlayerData.Instance.sRoomDatas)
                        {
                            if (r.code == id)
                            {
                                isEffect = true;
                                break;
                            }
                        }
                    }

                    // A room is sad only when its need is unmet and its time is 0 or less; an
                    // unmet room with positive time still counts as happy.
                    if (!isEffect && room.time <= 0)
                    {
                        sadNum++;
                    }
                    else
                    {
                        happyNum++;
                    }
                }
            }
         
            mSadLabel.text = sadNum + "";
            mHappyLabel.text = happyNum + "";

            SoundManager.Instance.PlaySound("SFX_Office_Printer_02");
            ShowReasonAndRating();
        }

        public override void HideWindow(System.Action action = null)
        {
            base.HideWindow(action);
            TimeManager.Instance.isPause = false;
            GameManager.Instance.AddCash(tmpCash, true);
            // The next period starts from the balance after the payout.
            PlayerData.Instance.reortStartCash = PlayerData.Instance.cash;
            tmpCash = 0;
            GameManager.Instance.TryRateApp();
        }
    }
}
