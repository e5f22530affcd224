/*
 * A pop-up toast that fades its label in and hides itself 2.5 seconds after the most recent text.
 * ShowToast either feeds text to the already-shown window through DoShow or opens it through
 * UIManager with the text in ShowWindowData, which ShowWindow then passes to DoShow.
 */
using UnityEngine;

namespace TinyFrameWork
{
    public class UIMessageToast : UIBaseWindow
    {
        public static UIMessageToast Instance;

        public TweenAlpha mTa;

        public UILabel mLabel;

        public override void InitWindowOnAwake()
        {
            Instance = this;
            windowID = WindowID.WindowID_UIMessageToast;
            base.InitWindowOnAwake();

            windowData.windowType = UIWindowType.PopUp;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.None;

            mLabel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Label");
            mTa = mLabel.gameObject.GetComponent<TweenAlpha>();
        }

        public override void ShowWindow()
        {
            base.ShowWindow();

            // ShowWindow requires showData.data; ShowToast always sets it.
            string toast = showData.data.ToString();
            DoShow(toast);
        }

        public void DoShow(string toast)
        {
            // The pending close is cancelled first so each new toast restarts the timer. Toasts at
            // 0 s and 2 s close the window at 4.5 s, not 2.5 s.
            this.CancelInvoke("CloseDeley");
            // Rewinding before playing makes the fade replay for every toast, even mid-tween.
            mTa.ResetToBeginning();
            mTa.PlayForward();
            this.Invoke("CloseDeley", 2.5f);

            mLabel.text = toast;
        }

        /// <summary>
        /// This method is called by its string name through Invoke and CancelInvoke, so renaming it
        /// means updating both strings.
        /// </summary>
        public void CloseDeley()
        {
            UIManager.GetInstance().HideWindow(this.windowID);
        }

        public static void ShowToast(string toast)
        {
            if (Instance != null && Instance.isShown)
            {
                Instance.DoShow(toast);
            }
            else
            {
                ShowWindowData tmpData = new ShowWindowData();
                tmpData.data = toast;
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIMessageToast, tmpData);
            }
        }
    }

}
