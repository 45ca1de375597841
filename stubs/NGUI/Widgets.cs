// Stand-in for NGUI 2.x: the widgets (UIWidget, UILabel, UISprite, UITexture), UIPanel, UIRoot and
// UICamera. They store their values; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { }

    Color mColor = Color.white;
    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }

    Material mMat;
    public virtual Material material { get { return mMat; } set { mMat = value; } }
    Texture mTex;
    public virtual Texture mainTexture
    {
        get { return mTex != null ? mTex : (material != null ? material.mainTexture : null); }
        set { mTex = value; }
    }

    /// <summary>
    /// Does nothing here; in NGUI it resizes the widget and snaps it to whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public enum Effect { }

    string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int lineWidth;
}

public class UISprite : UIWidget
{
    public enum Type { }
    public enum FillDirection { }

    public string spriteName;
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
    public enum DebugInfo { }
    public delegate void OnChangeDelegate();

    public Vector4 clipRange;
    // Project-added: the clip range the panel was designed with.
    public Vector4 orgClipRange;
    public float alpha = 1f;
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { }
}

public class UICamera : MonoBehaviour
{
    public enum ClickNotification { }
    public class MouseOrTouch { }
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { }
}

public class UIStretch : MonoBehaviour { }

public class UIPanelAlpha : MonoBehaviour { }
public class UIOrthoCamera : MonoBehaviour { }
public class UIViewport : MonoBehaviour { }
public class UITooltip : MonoBehaviour { }
public class UITextList : MonoBehaviour
{
    public enum Style { }
}
public class AnimatedAlpha : MonoBehaviour { }
public class AnimatedColor : MonoBehaviour { }
