// Stand-in for NGUI's NGUITools and EventDelegate (NGUI can't be had here): the one helper and the
// callback type the game uses.
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }
}

public static class EventDelegate
{
    public delegate void Callback();
}
