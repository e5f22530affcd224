/*
 * A rating prompt that, on awake, sets its localized title, cancel, confirm and body texts and
 * wires the ok button to open the rating URL through GameManager and then hide the window by ID.
 */
using UnityEngine;

namespace TinyFrameWork
{
    public class UIRate : UIBaseWindow
    {

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_UIRate;
            base.InitWindowOnAwake();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.WithBg;

            GameUtility.FindDeepChild<UILabel>(this.gameObject, "bg/name").text = TableManager.GetString("message");
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "bg/close/Label").text = TableManager.GetString("cancel");
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "ok/Label").text = TableManager.GetString("confirm");
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "content").text = TableManager.GetString("rate_content");

            // The click argument is not used; the lambda captures this window's windowID.
            UIEventListener.Get(GameUtility.FindDeepChild(this.gameObject, "ok").gameObject).onClick = a =>
            {
                GameManager.Instance.OpenRateAppUrl();
                UIManager.GetInstance().HideWindow(windowID);
            };
        }
    }
}
