using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shows a long list with a small pool of rows. Row 0 is at the top (verticalNormalizedPosition 1);
/// as the view scrolls, the row leaving one end is moved to the other, one step at a time, and
/// onInsertTop or onInsertBottom lets the owner fill it again.
/// </summary>
public class LoopScroller : MonoBehaviour
{
    public int listCount;
    public ScrollRect scroller;
    public RectTransform item;
    public int poolSize = 10;
    public float itemHeight = 100;

    public UnityEvent<RectTransform> onInitialized;
    public UnityEvent<RectTransform> onInsertTop;
    public UnityEvent<RectTransform> onInsertBottom;

    List<RectTransform> pool = new List<RectTransform>();
    // The pool's rows from top to bottom, and the list row shown by the top one.
    List<RectTransform> shown = new List<RectTransform>();
    int firstRow;

    IEnumerator Start()
    {
        // Waits a frame so the owner's Start has loaded what the rows show.
        yield return null;
        for (int i = 0; i < poolSize && i < listCount; i++)
        {
            var row = Instantiate(item, item.parent);
            row.gameObject.SetActive(true);
            pool.Add(row);
            shown.Add(row);
            Place(row, i);
            onInitialized.Invoke(row);
        }
    }

    void Place(RectTransform row, int index)
    {
        row.anchoredPosition = new Vector2(0, -index * itemHeight);
    }

    public int GetIndex(RectTransform row)
    {
        return pool.IndexOf(row);
    }

    void Update()
    {
        if (shown.Count == 0)
        {
            return;
        }
        int targetRow = Mathf.Clamp(Mathf.RoundToInt((1 - scroller.verticalNormalizedPosition) * (listCount - shown.Count)), 0, listCount - shown.Count);
        while (firstRow < targetRow)
        {
            var row = shown[0];
            shown.RemoveAt(0);
            shown.Add(row);
            firstRow++;
            Place(row, firstRow + shown.Count - 1);
            onInsertBottom.Invoke(row);
        }
        while (firstRow > targetRow)
        {
            var row = shown[shown.Count - 1];
            shown.RemoveAt(shown.Count - 1);
            shown.Insert(0, row);
            firstRow--;
            Place(row, firstRow);
            onInsertTop.Invoke(row);
        }
    }
}
