/*
 * Escape toggles the settings window, checked every frame. It hides the window when UISetting
 * reports itself shown and opens it otherwise.
 */
using TinyFrameWork;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (UISetting.Instance != null && UISetting.Instance.isShown)
            {
                UIManager.GetInstance().HideWindow(WindowID.WindowID_UISetting);
            }
            else
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_UISetting);
            }
            return;
        }
    }
}
