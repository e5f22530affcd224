/*
 * Welcome window whose title, intro text and OK label are set once at awake from the localization
 * tables. Showing it plays a voice clip, and hiding it turns on the main menu's finger object if
 * the menu and finger exist.
 */
using UnityEngine;

namespace TinyFrameWork
{
    public class UIWelcome : UIBaseWindow
    {
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_UIWelcome;
            base.InitWindowOnAwake();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.WithBg;
            GameUtility.FindDeepChild<UILabel>(gameObject, "bg/name").text = TableManager.GetString("welcome");
            string tutInfo = LocalizeManager.GetString("tut.intro");
            GameUtility.FindDeepChild<UILabel>(gameObject, "content").text = tutInfo;
            GameUtility.FindDeepChild<UILabel>(gameObject, "bg/close/Label").text = TableManager.GetString("ok");

        }
        public override void HideWindow(System.Action action = null)
        {
            base.HideWindow(action);
            // The finger is turned on only after this window closes, and only when both the menu
            // instance and its finger exist.
            if (UIMainMenu.Instance != null&& UIMainMenu.Instance.mFinger != null)
            {                
                UIMainMenu.Instance.mFinger.SetActive(true);
            }
        }
        public override void ShowWindow()
        {
            base.ShowWindow();
            SoundManager.Instance.PlaySound("VO_Female02_Click_06");
        }
    }
}
