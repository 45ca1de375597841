// Stand-in for NGUI 2.x: UIGrid (really lays out its active children in a row, in name order),
// UIDraggablePanel and the scroll bar; the other layout types are plain classes the game names.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public bool repositionNow = false;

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
            if (NGUITools.GetActive(t.gameObject)) list.Add(t);
        }
        // Always sorts by name and lays out one row; NGUI's UIGrid sorts only when its sorted flag
        // is set and can also arrange vertically.
        list.Sort((a, b) => string.Compare(a.name, b.name));

        for (int x = 0; x < list.Count; x++)
        {
            list[x].localPosition = new Vector3(cellWidth * x, 0f, list[x].localPosition.z);
        }

        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (drag != null) drag.UpdateScrollbars(true);
    }
}

public class UITable : MonoBehaviour { }

public class UIDraggablePanel : MonoBehaviour
{
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    /// <summary>
    /// These four do nothing here; in NGUI they move the panel and refresh its scroll bars.
    /// </summary>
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
