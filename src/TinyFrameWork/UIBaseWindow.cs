using UnityEngine;

namespace TinyFrameWork
{
    /// <summary>
    /// How a window is shown; each window fills it in InitWindowOnAwake.
    /// </summary>
    public class WindowCoreData
    {
        public UIWindowType windowType = UIWindowType.Normal;
        public UIWindowShowMode showMode = UIWindowShowMode.DoNothing;
        public UIWindowColliderMode colliderMode = UIWindowColliderMode.None;
    }

    /// <summary>
    /// Base of every window. Awake calls InitWindowOnAwake; UIManager hands the data over and calls
    /// ShowWindow, and HideWindow closes it. A child "bg/close" closes the window through UIManager.
    /// </summary>
    public class UIBaseWindow : MonoBehaviour
    {
        public WindowID windowID = WindowID.WindowID_Invaild;
        public WindowCoreData windowData;
        public ShowWindowData showData;
        public bool isShown;
        public bool IsLock;

        private void Awake()
        {
            InitWindowOnAwake();
        }

        public virtual void InitWindowOnAwake()
        {
            windowData = new WindowCoreData();
            Transform close = GameUtility.FindDeepChild(gameObject, "bg/close");
            if (close != null)
            {
                UIEventListener.Get(close.gameObject).onClick = go => UIManager.GetInstance().HideWindow(windowID);
            }
        }

        public virtual void ShowWindow()
        {
            NGUITools.SetActive(gameObject, true);
            isShown = true;
        }

        public virtual void HideWindow(System.Action action = null)
        {
            isShown = false;
            NGUITools.SetActive(gameObject, false);
            if (action != null)
            {
                action();
            }
        }
    }
}
