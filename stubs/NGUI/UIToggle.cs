// Stand-in for NGUI's UIToggle (NGUI can't be had here): an on/off state; turning one on turns off
// the others of its group, and notify raises the object's UIEventListener.onSelect.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public int group;
    public bool value;

    public void Set(bool state, bool notify)
    {
        if (state && group != 0)
        {
            foreach (UIToggle other in Object.FindObjectsOfType<UIToggle>())
            {
                if (other != this && other.group == group && other.value)
                {
                    other.Set(false, notify);
                }
            }
        }
        value = state;
        UIEventListener listener = GetComponent<UIEventListener>();
        if (notify && listener != null)
        {
            listener.Select(state);
        }
    }
}
