// Stand-in for NGUI 2.x: UIGrid (really lays out its children), UITable, UIDraggablePanel, the
// scroll bar and slider, ActiveAnimation and the drag/spring helpers (plain).
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;
    // NGUI's default is false; the game's grids all sort by name, so the stand-in sorts unless told not to.
    public bool sorted = true;
    public bool hideInactive = true;

    bool mStarted;

    void Start() { mStarted = true; Reposition(); }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

    // Project-added: with immediately, lays out now even before Start; otherwise on the next Update.
    public void Reposition(bool immediately)
    {
        if (immediately) Layout(); else repositionNow = true;
    }

    public void Reposition()
    {
        if (!mStarted) { repositionNow = true; return; }
        Layout();
    }

    void Layout()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (t != null && (!hideInactive || NGUITools.GetActive(t.gameObject))) list.Add(t);
        }
        if (sorted) list.Sort(SortByName);

        int x = 0, y = 0;
        foreach (Transform t in list)
        {
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }

        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (drag != null) drag.UpdateScrollbars(true);
    }
}

public class UITable : MonoBehaviour
{
    public bool repositionNow = false;
    public void Reposition() { }
}

public class UIDraggablePanel : MonoBehaviour
{
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    public void ResetPosition() { }
    public bool RestrictWithinBounds(bool instant) { return false; }
    public void Scroll(float delta) { }
    public void UpdateScrollbars(bool recalculateBounds) { }
}

public class UIScrollBar : MonoBehaviour
{
    float mSize = 1f;
    public float barSize { get { return mSize; } set { mSize = System.Math.Clamp(value, 0f, 1f); } }
}

public class UISlider : MonoBehaviour { }

public class ActiveAnimation : MonoBehaviour { }

public class UICenterOnChild : MonoBehaviour { }
public class SpringPanel : MonoBehaviour { }
public class SpringPosition : MonoBehaviour { }
public class UIDragObject : MonoBehaviour { }
public class UIDragCamera : MonoBehaviour { }
public class UIDraggableCamera : MonoBehaviour { }
public class UIDragPanelContents : MonoBehaviour { }
public class UISpriteAnimation : MonoBehaviour { }
public class UISpriteAnimationIgnoreTime : UISpriteAnimation { }
public class UITextureEnableUV : MonoBehaviour { }
