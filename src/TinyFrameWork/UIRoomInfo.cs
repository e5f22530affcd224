/*
 * Shows details for one room, passed in as the RoomData in showData.data: its name with floor and
 * index, description, hours, rent, today's earnings and whether a room it needs is missing. A
 * remove button opens a confirmation dialog. Confirming removes the room, charges seven days of
 * rent, adds that charge to the build spending and, for rooms whose time has run out, takes away
 * the room's star value. ShowWindow computes the cost and star values that Onclick later applies.
 * The static Instance lets RefreshUIRoomInfo redraw the open window.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TinyFrameWork
{
    public class UIRoomInfo : UIBaseWindow
    {
        /// <summary>
        /// Set in InitWindowOnAwake and read by RefreshUIRoomInfo to redraw the window that is
        /// showing.
        /// </summary>
        public static UIRoomInfo Instance;
        private UILabel mNameLabel;
        private UILabel mDescLabel;
        private UILabel mWorkHourLabel;
        private UILabel mTodayEarnLabel;
        private UILabel mRentLabel;
        private UILabel mStarLabel;
        private UILabel mNeedsLabel;
        private UILabel mMoveoutHintLabel;
        private UILabel mMoveoutPayLabel;
        /// <summary>
        /// The room last shown. The confirm click removes it and the refresh shows it again.
        /// </summary>
        public RoomData mRoomData;
        public GameObject mDialogPanel;
        /// <summary>
        /// Always zero or negative once shown: minus seven times the rent, charged when removal is
        /// confirmed.
        /// </summary>
        private int mRemoveCost=0;
        /// <summary>
        /// The room's "people" value, negated, applied as a star change on removal.
        /// </summary>
        private int mRemoveStar = 0;
        public override void InitWindowOnAwake()
        {
            // windowID is set before the base call and windowData is filled after it, the same
            // order the other windows use.
            Instance = this;
            windowID = WindowID.WindowID_UIRoomInfo;
            base.InitWindowOnAwake();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.None;
            mNameLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "name");
            mDescLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "info");
            mWorkHourLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "time");
            mTodayEarnLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "today");
            mRentLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "cost");
            mStarLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "star");
            mNeedsLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "need");
            // All three buttons share Onclick, which tells them apart by GameObject name, so the
            // objects must stay named "remove", "no" and "ok".
            UIEventListener.Get(GameUtility.FindDeepChild(this.gameObject, "remove").gameObject ).onClick = this.Onclick;
            UIEventListener.Get(GameUtility.FindDeepChild(this.gameObject, "dialog/no").gameObject).onClick = this.Onclick;
            UIEventListener.Get(GameUtility.FindDeepChild(this.gameObject, "dialog/ok").gameObject).onClick = this.Onclick;
            this.mDialogPanel = GameUtility.FindDeepChild(this.gameObject, "dialog").gameObject;
            mMoveoutHintLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "dialog/moveouthint");
            mMoveoutPayLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "dialog/offer");
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "dialog/no/nolabel").text = TableManager.GetString("cancel");
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "dialog/ok/yeslabel").text = TableManager.GetString("confirm");

            // The title keeps the localized text up to and including the first colon, so "Rent:
            // 50" gives "Rent:". With no colon, IndexOf returns -1 and the title is empty.
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "costtilte").text = 
                LocalizeManager.GetString("ui.unitinfo.rentstatic").Substring(0, 
                LocalizeManager.GetString("ui.unitinfo.rentstatic").IndexOf(":")+1);
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "todaytitle").text =
               LocalizeManager.GetString("ui.unitinfo.revstoday").Substring(0,
               LocalizeManager.GetString("ui.unitinfo.revstoday").IndexOf(":")+1);
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            // Any confirmation left open from a previous show is closed.
            this.mDialogPanel.SetActive(false);
            RoomData roomData = (RoomData)showData.data;            
            mRoomData = roomData;
            Dictionary<string, string> dic = TableManager.GetDicConfigByRoomCode(roomData.code);
            // Without a config entry the window stays open with the labels from the previous room.
            if (dic==null)
            {
                Debug.LogError("error UIRoomInfo dic == null ");
                return;
            }            
            string name = LocalizeManager.GetString(dic["name"]);
            // Floors are 300 units tall with a 20-unit offset, for example locY 280 gives
            // (300/300)+1 = floor 2 and locY 0 gives floor 1.
            int level = (int)((mRoomData.locY + 20f) / 300f) + 1;
            int index = GameManager.Instance.GetRoomIndexbyRoomID(mRoomData.RoomID);
            // The display name reads like "Office (#2-3)", meaning floor 2 and room index 3.
            name = name +" (#"+level +"-"+ index + ")";
            mNameLabel.text = name;
            mDescLabel.text = LocalizeManager.GetString(dic["desc"]);
            mStarLabel.text = dic["people"];
            Dictionary<string, string> infoDic = TableManager.Instance.mRoomInfoConfig[roomData.code+""];
            if (infoDic == null)
            {
                Debug.LogError("error UIRoomInfo infoDic == null ");
            }
            int startTime = int.Parse(infoDic["start"]);
            int endTime = int.Parse(infoDic["end"]);
            mWorkHourLabel.text = GameManager.FormatSecondTime(startTime) + " - " + GameManager.FormatSecondTime(endTime);
            int rent  = int.Parse(infoDic["rent"]);
            mRentLabel.text = rent+"";
            // For example, a rent of 50 gives an eviction cost of -350.
            mRemoveCost = -rent * 7;


            string hint = LocalizeManager.GetString("ui.info.eviction.cost");
            // The {cost} placeholder gets the negative value, such as "-350".
            hint = hint.Replace("{cost}", mRemoveCost+"");
            mMoveoutPayLabel.text = mRemoveCost + "";
            mMoveoutHintLabel.text = hint;
         
            // A "people" value of "3" stores -3, which is applied on removal only when the room's
            // time is zero or less.
            this.mRemoveStar = -int.Parse(dic["people"]);

            mTodayEarnLabel.text = (mRoomData.earn+this.mRoomData.other)+ "";
            // The green "satisfied" text is the default, with its sprite tag removed. It is
            // replaced with red text only when a required room is missing.
            mNeedsLabel.text = LocalizeManager.GetString("ui.reasonresidents.p").Replace("<sprite=16>", "");
            mNeedsLabel.color = Color.green;
            // The needs check runs only for rooms whose time has run out and whose config names a
            // required room code other than "0".
            if (roomData.time<=0&& !string.IsNullOrEmpty(infoDic["need"]))
            {
                if (!infoDic["need"].Equals("0"))
                {
                    int needRoomCode = int.Parse(infoDic["need"]);
                    bool hasNeed = false;
                    // A single room with the required code among all the player's rooms is enough,
                    // so the scan stops at the first match.
                    foreach (RoomData data in PlayerData.Instance.sRoomDatas)
                    {                        
                        if (data.code ==needRoomCode)
                        {
                            hasNeed = true;
                            break;
                        }
                    }
                    if (!hasNeed)
                    {
                        string nowhint = LocalizeManager.GetString("ui.details.moveoutdanger");
                        // Keeps only the bold part of the warning. For "x<b>Danger</b>", bIndex 1
                        // and eIndex 10 give Substring(4, 6) = "Danger". A tag at position 0 fails
                        // the > 0 test, so the whole string is kept.
                        int bIndex = nowhint.IndexOf("<b>");
                        int eIndex = nowhint.IndexOf("</b>");
                        if (bIndex > 0 && eIndex > 0)
                        {
                            nowhint = nowhint.Substring(bIndex + 3, eIndex - bIndex - 3);
                        }

                        if (!string.IsNullOrEmpty(infoDic["desc"]) && !infoDic["desc"].Equals("0"))
                        {
                            string desc = LocalizeManager.GetString(infoDic["desc"]);
                            desc = desc.Replace("<sprite=14>", "").Replace("<sprite=28>", "");
                            // Chinese shows the warning headline above the description, and every
                            // other language shows only the description.
                            if (GameManager.GetLanguage().Equals("zh"))
                            {
                                nowhint = nowhint + "\n" + desc;
                            }
                            else
                            {
                                nowhint = desc;
                            }
                        }
                        else
                        {
                            // With no description, the hint names the required room instead.
                            Dictionary<string, string> needDic = TableManager.GetDicConfigByRoomCode(needRoomCode);
                            if (needDic == null)
                            {
                                Debug.LogError("error NeedRoom dic == null ");
                            }
                            else
                            {
                                nowhint = nowhint + "\n\n" + TableManager.GetString("need")+" " +LocalizeManager.GetString(needDic["name"]);
                            }
                        }
                        mNeedsLabel.text = nowhint;
                        mNeedsLabel.color = Color.red;
                    }
                }                            
            }            
        }       

        public override void HideWindow(System.Action action = null)
        {
            base.HideWindow(action);
            // Removes the highlight from the room that was clicked to open this window.
            if (BuildManager.Instance.mCurClickRoom!=null)
            {
                BuildManager.Instance.HilightRoom(BuildManager.Instance.mCurClickRoom, false);
            }
        }

        private void Onclick(GameObject go)
        {
             // "remove" only opens the confirmation, and the room is removed on "ok".
             if (go.name == "remove")
            {
                 this.mDialogPanel.SetActive(true);
            }
             else if (go.name == "ok")
            {
                BuildManager.Instance.RemoveRoom(this.mRoomData);
                this.mDialogPanel.SetActive(false);
                UIManager.GetInstance().HideWindow(WindowID.WindowID_UIRoomInfo);
                // The negative cost is deducted from cash.
                GameManager.Instance.AddCash(this.mRemoveCost, true);
                // mRemoveCost is negative, so this adds the eviction cost to the build spending,
                // which is kept negative.
                PlayerData.Instance.reortBuild += mRemoveCost;
                // Same condition as the needs check in ShowWindow: only rooms whose time has run
                // out lose their star value.
                if (mRoomData.time <= 0)
                {
                    GameManager.Instance.AddStar(this.mRemoveStar);
                }
                SoundManager.Instance.PlaySound("remove");
            }
             else if (go.name == "no")
            {
                this.mDialogPanel.SetActive(false);
            }
        }

        public static void RefreshUIRoomInfo()
        {
            // Redraws only a shown window that has a room and no open confirmation, because
            // ShowWindow would close the dialog while the player is answering it.
            if (Instance != null &&
                Instance.isShown &&
                Instance.mRoomData!=null&&!Instance.mDialogPanel.activeSelf)
            {
                ShowWindowData data = new ShowWindowData();
                data.data = Instance.mRoomData;
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIRoomInfo, data);
            }
        }

    }
}
