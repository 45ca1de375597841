/*
 * Lays out an explicitly registered list of GameObjects in a fixed-size grid; it does not lay out
 * the transform's children. Callers add or remove entries, then call Reposition or set
 * repositionNow. Calls made before Start are stored in repositionNow, which Update picks up.
 * Reposition optionally sorts with comparer, places each active entry line by line, keeps each
 * entry's z, and refreshes the scrollbars of an enclosing UIDraggablePanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SGGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    #region 字段

    public float cellWidth = 200;
    public float cellHeight = 200;
    public Arrangement arrangement = Arrangement.Horizontal;
    /// <summary>
    /// Zero or less means no wrapping, so every item goes on one line.
    /// </summary>
    public int maxPerLine = 0;
    public bool hideInactive = true;
    public bool repositionNow = false;
    public System.Collections.Generic.IComparer<GameObject> comparer = null;

    private bool mInit = false;
    List<GameObject> mListChildren = new List<GameObject>();
    #endregion

    #region 方法

    void Start()
    {

        mInit = true;
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void AddChild(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        // Nulls and duplicates are ignored, so each object is placed only once.
        if (mListChildren.Contains(go))
        {
            return;
        }
        mListChildren.Add(go);
    }
    public void removeChild(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        if (!mListChildren.Contains(go))
        {
            return;
        }
        mListChildren.Remove(go);
    }
    public void removeAllChild()
    {
        mListChildren.Clear();
    }
    /// <summary>
    /// transform.localPosition.z 
    /// 为原位Z值 应确保无修改
    /// 更正排序Z值：原修改Z，每项Z太近产生穿插显示问题
    /// </summary>
    public void Reposition()
    {
        // Start also calls Reposition directly, and Update then runs it again because the flag is
        // still set.
        if (!mInit)
        {
            repositionNow = true;
            return;
        }
        int x = 0;
        int y = 0;
        if (comparer != null)
        {
            mListChildren.Sort(comparer);
        }
        for (int i = 0; i < mListChildren.Count; i++)
        {
            // Null or inactive entries get no cell and do not advance the counters.
            if (mListChildren[i] != null && mListChildren[i].activeSelf)
            {
                Transform t = mListChildren[i].transform;
                float z = t.localPosition.z;

                // x counts cells along a line and y counts lines. With Horizontal, maxPerLine 3
                // and 100x50 cells, the fourth item goes to (0, -50); Vertical swaps the roles,
                // putting it at (100, 0).
                t.localPosition = (arrangement == Arrangement.Horizontal) ?
                    new Vector3(cellWidth * x, -cellHeight * y, z)
                    : new Vector3(cellWidth * y, -cellHeight * x, z);
                // The increment runs before the comparison, so x counts the items already placed
                // on the current line.
                if (++x >= maxPerLine && maxPerLine > 0)
                {
                    x = 0;
                    y++;
                }
            }


        }

        UIDraggablePanel draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (draggablePanel != null)
        {
            draggablePanel.UpdateScrollbars(true);
        }
    }
    #endregion
}
