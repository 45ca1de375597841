// Stand-in for NGUI 2.x: NGUITools, IgnoreTimeScale, the AnimationOrTween enums and the small
// helper types (NGUIMath, NGUIDebug, Localization, BMFont, ByteReader, ...) that the game names.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Trigger { OnClick, OnHover, OnPress, OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse, OnActivate, OnActivateTrue, OnActivateFalse, OnDoubleClick, OnSelect, OnSelectTrue, OnSelectFalse }
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
    public enum EnableCondition { DoNothing = 0, EnableThenPlay, IgnoreDisabledState }
    public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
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

    public static GameObject AddChild(GameObject parent) { return Attach(parent, new GameObject()); }

    public static GameObject AddChild(GameObject parent, GameObject prefab) { return Attach(parent, Object.Instantiate(prefab) as GameObject); }

    static GameObject Attach(GameObject parent, GameObject go)
    {
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // Nothing is played by the stand-in.
    public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
    public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) { return null; }

    // NGUI 2.x symbol rules: "[-]" and any "[xxxxxx]" (bracket, six characters, bracket).
    public static int ParseSymbol(string text, int index)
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

public class NGUIDebug : MonoBehaviour
{
    public static void Log(string text) { Debug.Log(text); }
}

// Real time for UI animations, independent of Time.timeScale (NGUI 2.x).
public class IgnoreTimeScale : MonoBehaviour
{
    float mRt;
    float mTimeStart;
    float mTimeDelta;
    float mActual;
    bool mTimeStarted;

    public float realTime { get { return mRt; } }


    protected virtual void OnEnable()
    {
        mTimeStarted = true;
        mTimeDelta = 0f;
        mTimeStart = Time.realtimeSinceStartup;
    }

    protected float UpdateRealTimeDelta()
    {
        mRt = Time.realtimeSinceStartup;
        if (mTimeStarted)
        {
            mActual += System.Math.Max(0f, mRt - mTimeStart);
            mTimeDelta = 0.001f * (float)System.Math.Round(mActual * 1000f);
            mActual -= mTimeDelta;
            if (mTimeDelta > 1f) mTimeDelta = 1f;
            mTimeStart = mRt;
        }
        else
        {
            mTimeStarted = true;
            mTimeStart = mRt;
            mTimeDelta = 0f;
        }
        return mTimeDelta;
    }
}

public class Localization : MonoBehaviour
{
    public static Localization instance;
    public string Get(string key) { return key; }
}

public class UILocalize : MonoBehaviour { public string key; }
public class UIAtlas : MonoBehaviour
{
    public enum Coordinates { Pixels, TexCoords }
}
public class UIFont : MonoBehaviour
{
    public enum Alignment { Left, Center, Right }
    public enum SymbolStyle { None, Uncolored, Colored }
}
public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}
public class UIGeometry { }
public class BMFont { }
public class BMGlyph { }
public class BMSymbol { }
public class ByteReader { }
