/*
 * Shows a single-text message window with a close button, optionally flagged to request an app
 * rating when it closes. ShowMessage is the entry point: if the window is already shown it
 * replaces the text in place, and otherwise it packs the text, plus a "rate" marker when asked,
 * into ShowWindowData and has UIManager show the window after 2 seconds. ShowWindow reads that
 * data back. HideWindow consumes the showRate flag and calls GameManager.TryRateApp.
 */
using UnityEngine;

namespace TinyFrameWork
{
    public class UIMessage : UIBaseWindow
    {
        public static UIMessage Instance;

        public UILabel mLabel;

        /// <summary>
        /// ShowWindow sets this from the "rate" marker, and ShowMessage sets it directly; it is
        /// cleared only in HideWindow.
        /// </summary>
        public bool showRate;

        public override void InitWindowOnAwake()
        {
            Instance = this;
            windowID = WindowID.WindowID_UIMessage;
            base.InitWindowOnAwake();

            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.None;

            mLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "content");
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "bg/name").text = TableManager.GetString("message");
            GameUtility.FindDeepChild<UILabel>(this.gameObject, "bg/close/Label").text = TableManager.GetString("ok");
        }

        public override void ShowWindow()
        {
            base.ShowWindow();

            // With no data there is nothing to display, so the window hides itself right after the
            // base show.
            if (showData == null || showData.data == null)
            {
                UIManager.GetInstance().HideWindow(windowID);
                return;
            }
            string toast = showData.data.ToString();
            DoShow(toast);

            SoundManager.Instance.PlaySound("UI_Click_Office_02");

            // This only ever sets the flag, so a flag set by an earlier message survives until the
            // next hide.
            if (showData != null && showData.msg != null && showData.msg.Equals("rate"))
            {
                showRate = true;
            }
        }

        public void DoShow(string toast)
        {

            mLabel.text = toast;
        }

        public static void ShowMessage(string toast, bool showRate = false)
        {
            if (Instance != null && Instance.isShown)
            {
                // On an open window the text changes immediately, with no delay and no click
                // sound.
                Instance.DoShow(toast);
                if (showRate)
                {
                    Instance.showRate = true;
                }
            }
            else
            {
                ShowWindowData tmpData = new ShowWindowData();
                tmpData.data = toast;
                if (showRate)
                {
                    tmpData.msg = "rate";
                }
                // This is the only path that carries the "rate" request through showData.msg.
                UIManager.GetInstance().ShowWindowDelay(2f, WindowID.WindowID_UIMessage, tmpData);
            }
        }

        public override void HideWindow(System.Action action = null)
        {
            base.HideWindow(action);
            // The flag is cleared before TryRateApp, so each time it is set, one rating request
            // follows one hide.
            if (showRate)
            {
                showRate = false;
                GameManager.Instance.TryRateApp();
            }
        }
    }
}
