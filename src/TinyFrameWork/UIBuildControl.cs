using System;
using UnityEngine;

namespace TinyFrameWork
{
    /// <summary>
    /// Confirm or cancel bar shown while a room is being placed; it slides in from the left and
    /// hides the main menu while open.
    /// </summary>
    public class UIBuildControl : UIBaseWindow
    {
        /// <summary>
        /// Set on wake so other windows, such as UIHint, can cancel editing; null until this window
        /// has been created.
        /// </summary>
        public static UIBuildControl Instance;

        GameObject mBg;
        TweenPosition mTweenPostion;

        static string[] sBtnPath = 
        {
            "ok",
            "no",
        };

        [HideInInspector]
        public GameObject mFinger;

        public override void InitWindowOnAwake()
        {

            Instance = this;
            windowID = WindowID.WindowID_UIBuildControl;
            base.InitWindowOnAwake();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.None;

            foreach (string p in sBtnPath)
            {
                Transform btn = GameUtility.FindDeepChild(gameObject, p);
                if (btn == null)
                {
                    Debug.LogError(p + " 不存在");
                    continue;
                }
                UIEventListener.Get(btn.gameObject).onClick = OnClickBtn;
            }
            mBg = GameUtility.FindDeepChild(gameObject, "bg_left").gameObject;
            mFinger = GameUtility.FindDeepChild(gameObject, "bg_left/finger").gameObject;
        }

        private void OnClickBtn(GameObject go)
        {
            string name = go.name;
            if (name == "ok")
            {
                FinishEditor(true);
            }
            else if (name == "no")
            {
                FinishEditor(false);
            }
        }

        public void FinishEditor(bool ok)
        {
            BuildManager.Instance.FinishEditor(ok);
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            this.CancelInvoke("HideDelay");

            // The tween is created lazily and destroyed in HideDelay, which a show cancels, so each
            // show after a finished hide rebuilds it. The from and to values slide the bar 290
            // units to the right over 0.2 seconds.
            if (mTweenPostion == null)
            {
                //第一次创建
                mTweenPostion = mBg.AddComponent<TweenPosition>();
                mTweenPostion.from = new Vector3(-1250, -540, 0);
                mTweenPostion.to = new Vector3(-960, -540, 0);
                mTweenPostion.duration = 0.2f;
                mTweenPostion.style = UITweener.Style.Once;
                Debug.Log("new TweenPostion");
            }

            mTweenPostion.ResetToBeginning();
            mTweenPostion.PlayForward();

            UIManager.GetInstance().HideWindow(WindowID.WindowID_UIMainMenu);

            if (PlayerData.Instance.tutorial)
            {
                mFinger.SetActive(true);
            }
        }

        /// <summary>
        /// The base hide is not called; isShown clears at once, the slide plays in reverse and the
        /// window is deactivated 0.5 seconds later in HideDelay, while the main menu returns at
        /// once. The tween must exist, so this must only follow ShowWindow.
        /// </summary>
        public override void HideWindow(System.Action action = null)
        {
            isShown = false;
            mTweenPostion.PlayReverse();
            Invoke("HideDelay", 0.5f);
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIMainMenu);
        }

        private void HideDelay()
        {
            IsLock = false;
            Destroy(mTweenPostion);
            NGUITools.SetActive(gameObject, false);
        }

        /// <summary>
        /// Cancels the current placement before hiding; isShown, cleared as a hide starts, keeps a
        /// second hide from a finished placement and a destroyed tween.
        /// </summary>
        public void HideForce()
        {
            if (isShown)
            {
                FinishEditor(false);
                HideWindow();
            }
        }
    }
}
