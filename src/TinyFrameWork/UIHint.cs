/*
 * Fills and runs the room hint window, which is opened with a RoomData as its show data. On show
 * it saves the game, pauses game time, and picks one person tied to the room at random for the
 * name, portrait and address lines. When the room's configured requirement is absent from the
 * player's rooms, it writes either a request or a red move-out warning. Hiding resumes time and,
 * for a room whose removeDay has run out, removes the room and may take back its people as
 * prestige. A delayed voice line matches the shown person's gender.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace TinyFrameWork

{
    /// <summary>
    /// Hint popup for a room the clock picked: shows one resident or worker of the room and, if the
    /// room's required room is missing, a request or the move-out warning. Game time is paused while
    /// it is open.
    /// </summary>
    public class UIHint : UIBaseWindow
    {
        UISprite mIcon;
        UILabel mNameLabel;
        UILabel mAddressLabel;
        UILabel mNeedLabel;
        RoomData mRoomData;

        GameObject mSad;

        /// <summary>
        /// Gender of the last shown person, read by the delayed Sound call.
        /// </summary>
        int mGender;

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_UIHint;
            base.InitWindowOnAwake();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.WithBg;

            mNameLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "name");
            mAddressLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "info");
            mNeedLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "need");
            mIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "icon");

            mSad = GameUtility.FindDeepChild(gameObject, "sad").gameObject;

            UILabel titleLabel=GameUtility.FindDeepChild<UILabel>(gameObject, "bg/name");
            titleLabel.text=TableManager.GetString("message");
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            PlayerData.SaveGameData();
            mSad.SetActive(false);
            mNeedLabel.text = string.Empty;

            SoundManager.Instance.PlaySound("UI_Click_Office_02");
            // Sound runs 1.5 seconds later and reads mGender, which is set further down in this
            // method.
            Invoke("Sound", 1.5f);

            if (windowID != WindowID.WindowID_UIBuildControl)
            {
                if (UIBuildControl.Instance != null)
                {
                    //编辑模式点击房间，退出编辑模式
                    if (UIBuildControl.Instance.isShown)
                    {
                        UIBuildControl.Instance.HideForce();
                    }
                }
            }

            // The show data must be a RoomData; mRoomData is set before any early return, and
            // HideWindow relies on that.
            RoomData room = (RoomData)showData.data;

            mRoomData = room;
            TimeManager.Instance.isPause = true;


            // One-pass random pick: the k-th matching peep replaces the current pick with chance
            // 1/k, so each of n peeps ends up chosen with chance 1/n. With three peeps, the first
            // is always taken, the second replaces it with chance 1/2 and the third with chance
            // 1/3.
            int index = 1;
            PeepData workOrLiveInPeep = null;
            foreach (PeepData peep in PlayerData.Instance.sPeepDatas)
            {
                if (peep.bornNode.RoomID == room.RoomID)
                {
                    if (UnityEngine.Random.Range(0, index) == 0)
                    {
                        workOrLiveInPeep = peep;
                    }
                    index++;
                }
            }
            if (workOrLiveInPeep != null)
            {
                mNameLabel.text = workOrLiveInPeep.name;
                

                string spriteName = workOrLiveInPeep.gender == 0 ? "female" : "male";

                mGender = workOrLiveInPeep.gender;
                // The portrait is the gender base plus the parity of the name length, e.g. a
                // four-letter name of gender 0 gives female0.
                spriteName += (workOrLiveInPeep.name.Length % 2);
                mIcon.spriteName = spriteName;

                string addressStr = LocalizeManager.GetString("ui.peep.visitor");
                if (workOrLiveInPeep.bornNode.peepType != PeepType.visitor)
                {
                    //工作场所
                    addressStr = LocalizeManager.GetString("ui.peep.workplace");
                    if (workOrLiveInPeep.bornNode.peepType == PeepType.hotel)
                    {
                        //居住场所
                        addressStr = LocalizeManager.GetString("ui.peep.liveplace");
                    }

                    int roomID = workOrLiveInPeep.bornNode.RoomID;
                    foreach (RoomData r in PlayerData.Instance.sRoomDatas)
                    {
                        Debug.Log("room.RoomID " + r.RoomID);
                        if (r.RoomID == roomID)
                        {
                            //添加建筑物的名称
                            Dictionary<string, string> dic = TableManager.GetDicConfigByRoomCode(r.code);
                            addressStr = addressStr.Replace("{place}", LocalizeManager.GetString(dic["name"]));

                            //添加序号 例如 1 - 2
                            int layer = (int)((r.locY + 20) / 300) + 1;
                            // The floor number comes from locY in steps of 300, e.g. locY 580
                            // gives 600/300 + 1 = 3, so the suffix reads (#3-index).
                            int roomIndex = GameManager.Instance.GetRoomIndexbyRoomID(r.RoomID);
                            addressStr = addressStr + "(#" + layer + "-" + roomIndex + ")";

                        }
                    }

                }
                mAddressLabel.text = addressStr;

            }

            // A room code missing from the info config ends the show here, with the need label
            // left empty.
            if (!TableManager.Instance.mRoomInfoConfig.ContainsKey(room.code + string.Empty))
                return;

            Dictionary<string, string> infoDic = TableManager.Instance.mRoomInfoConfig[room.code + string.Empty];
            // A "need" value that is empty or "0" means the room has no requirement, and the need
            // label stays empty.
            if (string.IsNullOrEmpty(infoDic["need"]) || infoDic["need"].Equals("0"))
                return;

            int needRoomID = int.Parse(infoDic["need"]);
            bool hasNeed = false;
            // The requirement counts as met if any of the player's rooms has the needed code.
            foreach (RoomData r in PlayerData.Instance.sRoomDatas)
            {
                if (r.code == needRoomID)
                {
                    hasNeed = true;
                    break;
                }
            }


            if (!hasNeed)
            {
                string mes = string.Empty;
                // A desc entry supplies the request text with two sprite tags stripped; otherwise
                // the text is the need word plus the needed room's localized name.
                if (!string.IsNullOrEmpty(infoDic["desc"]) && !infoDic["desc"].Equals("0"))
                {

                    mes = LocalizeManager.GetString(infoDic["desc"]);
                    mes = mes.Replace("<sprite=14>", string.Empty).Replace("<sprite=28>", string.Empty);
                }
                else
                {
                    Dictionary<string, string> needDic = TableManager.GetDicConfigByRoomCode(needRoomID);
                    if (needDic == null)
                    {
                        Debug.LogError("error NeedRoom dic == null ");
                    }
                    else
                    {
                        mes = TableManager.GetString("need") + " " + LocalizeManager.GetString(needDic["name"]);
                    }
                }
                // A positive removeDay gives the friendly request; zero or below shows the warning
                // and the sad mark, and hiding the window then removes the room.
                if (mRoomData.removeDay > 0)
                {
                    mNeedLabel.color = Color.white;
                    mNeedLabel.text = "Hi,\n" + mes + "\n" + TableManager.GetString("helpme");
                }
                else
                {
                    //房间快没收了
                    string moveOutHint = LocalizeManager.GetString("ui.details.moveoutdanger");
                    int start = moveOutHint.IndexOf("<b>");
                    int end = moveOutHint.IndexOf("</b>");
                    // Only the bold part is kept, e.g. <b> at 4 and </b> at 12 give Substring(7,
                    // 5).
                    if (start > 0 && end > 0)
                    {
                        moveOutHint = moveOutHint.Substring(start + 3, end - start - 3);
                    }

                    mNeedLabel.text = moveOutHint;
                    mNeedLabel.color = Color.red;

                    mSad.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Resumes game time, then removes the room if its removeDay is at most zero, whatever was
        /// shown. When the room's time is also at most zero, prestige drops by the room's people
        /// value, e.g. a room with 4 people takes away 4 stars.
        /// </summary>
        public override void HideWindow(Action action = null)
        {
            base.HideWindow(action);
            TimeManager.Instance.isPause = false;

            if (mRoomData.removeDay <= 0)
            {
                BuildManager.Instance.RemoveRoom(mRoomData);
                SoundManager.Instance.PlaySound("remove");

                //去掉原本房间消耗的人物
                if (mRoomData.time <= 0)
                {
                    Dictionary<string, string> dic = TableManager.GetDicConfigByRoomCode(mRoomData.code);
                    int removeStar = -(int.Parse(dic["people"]));
                    GameManager.Instance.AddStar(removeStar);
                }


            }
        }

        private void Sound()
        {
            // Range with int bounds excludes 7, so clips 01 to 06 are picked.
            int random = UnityEngine.Random.Range(1, 7);
            if (mGender == 0)
            {
                SoundManager.Instance.PlaySound("VO_Female02_Click_0" + random);
            }
            else
            {
                SoundManager.Instance.PlaySound("VO_Male02_Click_0" + random);
            }

        }
    }

}
