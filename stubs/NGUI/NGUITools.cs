// Stand-in for NGUI 2.x: NGUITools, IgnoreTimeScale, the AnimationOrTween enums and the small
// helper types (NGUIMath, NGUIDebug, Localization, BMFont, ByteReader, ...) that the game names.
using UnityEngine;

namespace AnimationOrTween
{
    public enum Trigger { }
    public enum Direction { }
    public enum EnableCondition { }
    public enum DisableCondition { }
}

public static class NGUITools
{
    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.gameObject.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    // NGUI 2.x symbol rules: "[-]" and any "[xxxxxx]" (bracket, six characters, bracket).
    static int ParseSymbol(string text, int index)
    {
        int length = text.Length;
        if (index + 2 < length && text[index] == '[')
        {
            if (text[index + 1] == '-') return text[index + 2] == ']' ? 3 : 0;
            if (index + 7 < length && text[index + 7] == ']') return 8;
        }
        return 0;
    }

    public static string StripSymbols(string text)
    {
        if (text == null) return null;
        for (int i = 0; i < text.Length;)
        {
            int n = text[i] == '[' ? ParseSymbol(text, i) : 0;
            if (n > 0) text = text.Remove(i, n); else ++i;
        }
        return text;
    }
}

public static class NGUIMath { }

public class NGUIDebug : MonoBehaviour { }

// Real time for UI animations, independent of Time.timeScale (NGUI 2.x).
public class IgnoreTimeScale : MonoBehaviour
{
    float mRt;
    float mTimeStart;
    bool mTimeStarted;

    public float realTime { get { return mRt; } }

    protected virtual void OnEnable()
    {
        mTimeStarted = true;
        mTimeStart = Time.realtimeSinceStartup;
    }

    // The real seconds since the last call (or since OnEnable); 0 on the first call otherwise.
    protected float UpdateRealTimeDelta()
    {
        mRt = Time.realtimeSinceStartup;
        float delta = mTimeStarted ? System.Math.Max(0f, mRt - mTimeStart) : 0f;
        mTimeStarted = true;
        mTimeStart = mRt;
        return delta;
    }
}

public class Localization : MonoBehaviour { }
public class UILocalize : MonoBehaviour { }
public class UIAtlas : MonoBehaviour
{
    public enum Coordinates { }
}
public class UIFont : MonoBehaviour
{
    public enum Alignment { }
    public enum SymbolStyle { }
}
public class UIDrawCall : MonoBehaviour { }
public class UIGeometry { }
public class BMFont { }
public class BMGlyph { }
public class BMSymbol { }
public class ByteReader { }
