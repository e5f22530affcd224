/*
 * Shows a bubble about one peep and keeps it over that peep. ShowWindow expects showData.data to
 * be a PeepData and showData.obj to be the peep's object. It fills the name, builds a line about
 * where the peep belongs from its bornNode type and the matching room in PlayerData, and picks a
 * random thought line or a sleep marker. UIFollowTarget then maps the target from the scene camera
 * into UI space.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TinyFrameWork
{
    public class UIPeopleInfo : UIBaseWindow
    {
        public static UIPeopleInfo Instance;
        private UILabel mNameLabel;
        private UILabel mDescLabel;
        private UILabel mOhterLabel;
        private UIFollowTarget mUIFollowTarget;

        /// <summary>
        /// These are localization keys. One is picked at random on each show, unrelated to the
        /// peep's state except for the sleep override.
        /// </summary>
        private string[] words = { "peep.thought.findbarfail", "peep.thought.findbarok", "peep.thought.findbreakfastfail", "peep.thought.findbreakfastok",
        "peep.thought.findcoffeefail", "peep.thought.findcoffeeok", "peep.thought.finddinnerfail", "peep.thought.finddinnerok",
        "peep.thought.findlunchfail", "peep.thought.findlunchok", "peep.thought.foodsuccess","peep.thought.foodtimeout","peep.thought.goinghome"
        ,"peep.thought.goingtowork","peep.thought.noop","peep.thought.toomuchgrime","peep.thought.pathfailbroken","peep.thought.pathfailtohome"
        ,"peep.thought.toomanyescalators","peep.thought.toomanystairs","peep.thought.workplacemoveout"};
        public override void InitWindowOnAwake()
        {
            Instance = this;
            windowID = WindowID.WindowID_UIPeopleInfo;
            base.InitWindowOnAwake();

            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.None;

            mNameLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "name");
            mDescLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "info");
            mOhterLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "other");
            // This needs a UIFollowTarget component on the same object. Both cameras are read from
            // GameManager once, at awake.
            mUIFollowTarget = this.gameObject.GetComponent<UIFollowTarget>();
            mUIFollowTarget.gameCamera = GameManager.Instance.SceneCamera;
            mUIFollowTarget.uiCamera = GameManager.Instance.UICamera;
        }
        public override void ShowWindow()
        {
            base.ShowWindow();

            // A direct cast, so any other data type throws InvalidCastException.
            PeepData data = (PeepData)showData.data;
            mNameLabel.text = data.name;
            string roomtype = LocalizeManager.GetString("ui.peep.visitor");
            // A peepType of visitor gives the visitor text, hotel gives the live-place text, and any
            // other type gives the workplace text.
            if (data.bornNode.peepType != PeepType.visitor)
            {
                roomtype = LocalizeManager.GetString("ui.peep.workplace");
                if (data.bornNode.peepType == PeepType.hotel)
                {
                    roomtype = LocalizeManager.GetString("ui.peep.liveplace");
                }
               
                // Every room is scanned. A match fills "{place}" with the room's localized name
                // and appends the floor and room index; with no match the placeholder text is left
                // as is.
                int roomId = data.bornNode.RoomID;
                foreach (RoomData room in PlayerData.Instance.sRoomDatas)
                {
                    Debug.Log("room.RoomID " + room.RoomID);
                    if (room.RoomID == roomId)
                    {
                        //找到对应rooms数据
                        Dictionary<string, string> roomdic = TableManager.GetDicConfigByRoomCode(room.code);
                        roomtype = roomtype.Replace("{place}", LocalizeManager.GetString(roomdic["name"]));
                        // Floors are 300 units tall with a 20-unit offset, and the int cast
                        // truncates. For example, locY 279 gives 299/300 → floor 1, and locY 280
                        // gives 300/300 → floor 2.
                        int floor = (int)((room.locY + 20f) / 300f) + 1;
                        int roomIndex = GameManager.Instance.GetRoomIndexbyRoomID(room.RoomID);
                        // The result looks like "...\n(#2-3)" for floor 2, room index 3.
                        roomtype = roomtype + "\n(#" + floor + "-" + roomIndex + ")";
                    }

                }
            }
            mDescLabel.text = roomtype;

            // The integer form of Random.Range excludes its upper bound, so any index from 0 to
            // words.Length - 1 can come up.
            mOhterLabel.text = LocalizeManager.GetString(words[Random.Range(0, words.Length)]);
            if (data.curPositionType == PositionType.sleep)
            {
                // A sleeping peep replaces the random thought.
                mOhterLabel.text = "zZ....";
            }

            // The target is assigned before the component is enabled, so following starts with the
            // new peep.
            mUIFollowTarget.target = showData.obj.transform;
            mUIFollowTarget.enabled = true;
        }

        public void DoHieDelay()
        {
            // Hides by window ID through UIManager.
            UIManager.GetInstance().HideWindow(WindowID.WindowID_UIPeopleInfo);
        }
    }

}
