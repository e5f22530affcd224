/*
 * Keeps every window view made so far in one dictionary and the windows now shown in another.
 * ShowWindow makes a view on first use, or again after the kept view was destroyed. It then
 * records the view as shown, hands over the data and calls the window's own ShowWindow. HideWindow
 * acts only on ids recorded as shown. The instance is set in Awake, so GetInstance gives null
 * until this component has woken, and the last one to wake replaces it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TinyFrameWork
{
    /// <summary>
    /// Opens and closes the windows. It sits on "UI Root"; a window's view is loaded from
    /// UIPrefab/&lt;id less "WindowID_"&gt; the first time it is shown and kept under the root.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        private static UIManager instance;

        private Dictionary<WindowID, UIBaseWindow> allWindows = new Dictionary<WindowID, UIBaseWindow>();
        public Dictionary<WindowID, UIBaseWindow> shownWindows = new Dictionary<WindowID, UIBaseWindow>();

        public static UIManager GetInstance()
        {
            return instance;
        }

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Showing a shown window again shows it again with the new data.
        /// </summary>
        public void ShowWindow(WindowID id, ShowWindowData data = null)
        {
            UIBaseWindow window;
            if (!allWindows.TryGetValue(id, out window) || window == null)
            {
                string viewName = id.ToString().Replace("WindowID_", string.Empty);
                GameObject prefab = Resources.Load<GameObject>("UIPrefab/" + viewName);
                if (prefab == null)
                {
                    Debug.LogError("UIPrefab/" + viewName + " not exsit");
                    return;
                }
                GameObject go = GameCommon.Instantiate(gameObject, prefab);
                go.name = viewName;
                window = go.GetComponent<UIBaseWindow>();
                allWindows[id] = window;
            }
            shownWindows[id] = window;
            window.showData = data;
            window.ShowWindow();
        }

        public void HideWindow(WindowID id, System.Action action = null)
        {
            UIBaseWindow window;
            // Hiding an id that is not shown does nothing, and its action is not run either.
            if (!shownWindows.TryGetValue(id, out window))
            {
                return;
            }
            // The id is removed before the window's own HideWindow runs, so an action that shows
            // the same id again leaves it recorded as shown.
            shownWindows.Remove(id);
            window.HideWindow(action);
        }

        public void ShowWindowDelay(float delay, WindowID id, ShowWindowData data = null)
        {
            StartCoroutine(ShowDelay(delay, id, data));
        }

        private IEnumerator ShowDelay(float delay, WindowID id, ShowWindowData data)
        {
            // The end time is fixed when the coroutine starts. A delay of zero or less skips the
            // loop, so the window shows on the coroutine's first run without yielding.
            float end = Time.time + delay;
            while (Time.time < end)
            {
                yield return null;
            }
            ShowWindow(id, data);
        }
    }
}
