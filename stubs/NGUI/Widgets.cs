// Stand-in for NGUI 2.x: the widgets (UIWidget, UILabel, UISprite, UITexture), UIPanel, UIRoot and
// UICamera. They store their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    Color mColor = Color.white;
    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
    public int depth;

    // NGUI 2.x sizes a widget by its transform's local scale.
    public int width { get { return (int)transform.localScale.x; } set { Vector3 s = transform.localScale; s.x = value; transform.localScale = s; } }
    public int height { get { return (int)transform.localScale.y; } set { Vector3 s = transform.localScale; s.y = value; transform.localScale = s; } }

    Material mMat;
    public virtual Material material { get { return mMat; } set { mMat = value; } }
    Texture mTex;
    public virtual Texture mainTexture
    {
        get { return mTex != null ? mTex : (material != null ? material.mainTexture : null); }
        set { mTex = value; }
    }

    public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int lineWidth;
    public bool password;
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

    public string spriteName;
    public Type type = Type.Simple;
    float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = System.Math.Clamp(value, 0f, 1f); } }
}

public class UISlicedSprite : UISprite { }

public class UITexture : UIWidget
{
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIPanel : MonoBehaviour
{
    public enum DebugInfo { None, Gizmos, Geometry }
    public delegate void OnChangeDelegate();

    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 clipRange;
    // Project-added: the clip range the panel was designed with.
    public Vector4 orgClipRange;
    public float alpha = 1f;
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

}

public class UICamera : MonoBehaviour
{
    public enum ClickNotification { None, Always, BasedOnDelta }

    public class MouseOrTouch
    {
    }
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
    public Side side = Side.Center;
}

public class UIStretch : MonoBehaviour
{
    public enum Style { None, Horizontal, Vertical, Both, BasedOnHeight }
    public Style style = Style.None;
}

public class UIPanelAlpha : MonoBehaviour { public float alpha = 1f; }
public class UIOrthoCamera : MonoBehaviour { }
public class UIViewport : MonoBehaviour { }
public class UITooltip : MonoBehaviour { }
public class UITextList : MonoBehaviour
{
    public enum Style { Text, Chat }
    public Style style = Style.Text;
}
public class AnimatedAlpha : MonoBehaviour { public float alpha = 1f; }
public class AnimatedColor : MonoBehaviour { public Color color = Color.white; }
