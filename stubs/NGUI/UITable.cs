// Stand-in for NGUI's UITable (NGUI can't be had here): Reposition sorts the active children and
// sets their localPosition in rows of `columns` (one a row when 0) at a fixed cell size plus padding.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    const float CellSize = 100f;

    public Sorting sorting = Sorting.None;
    public int columns;
    public Vector2 padding = Vector2.zero;

    protected virtual void Sort(List<Transform> list)
    {
        if (sorting == Sorting.Alphabetic)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        else if (sorting == Sorting.Horizontal)
        {
            list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        }
        else if (sorting == Sorting.Vertical)
        {
            list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        }
    }

    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        if (sorting != Sorting.None)
        {
            Sort(list);
        }
        int perRow = columns > 0 ? columns : 1;
        for (int i = 0; i < list.Count; i++)
        {
            float x = (i % perRow) * (CellSize + 2 * padding.x);
            float y = -(i / perRow) * (CellSize + 2 * padding.y);
            list[i].localPosition = new Vector3(x, y, 0);
        }
    }
}
