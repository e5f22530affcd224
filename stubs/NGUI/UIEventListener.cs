// Stand-in for NGUI's UIEventListener (NGUI can't be had here): holds the tap and select handlers
// of an object; the player raises them through Click and Select.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onSelect;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    public void Click()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public void Select(bool state)
    {
        if (onSelect != null)
        {
            onSelect(gameObject, state);
        }
    }
}
