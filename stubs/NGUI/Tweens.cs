// Stand-in for NGUI 2.x: UITweener and the tweens the game uses (alpha, position, scale) really run
// over time; the other Tween* components and the game's tween extensions are empty subclasses.
using System;
using UnityEngine;

public abstract class UITweener : IgnoreTimeScale
{
    /// <summary>
    /// NGUI's Method also has EaseInOut, BounceIn and BounceOut.
    /// </summary>
    public enum Method { Linear, EaseIn, EaseOut }
    /// <summary>
    /// Style has no values and a tween always plays once here; NGUI's Style offers Once, Loop and
    /// PingPong.
    /// </summary>
    public enum Style { }
    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;
    public OnFinished onFinished;
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1f;
    float mFactor;

    float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = (mAmountPerDelta < 0f ? -1f : 1f) * (duration > 0f ? 1f / duration : 1000f);
            }
            return mAmountPerDelta;
        }
    }

    protected void Start() { Update(); }

    // Plays once: forward from 0 to 1, or backward from 1 to 0, then finishes and disables itself.
    protected void Update()
    {
        // Tweens run on real time, whatever Time.timeScale is.
        float delta = UpdateRealTimeDelta();
        float time = realTime;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        // There is no ignoreTimeScale switch here; NGUI tweens take Time.deltaTime when it is
        // turned off.
        mFactor += amountPerDelta * delta;
        if (mFactor > 1f || mFactor < 0f)
        {
            mFactor = Math.Clamp(mFactor, 0f, 1f);
            Sample(mFactor, true);
            if (onFinished != null) onFinished(this);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            enabled = false;
        }
        else Sample(mFactor, false);
    }

    protected void OnDisable() { mStarted = false; }

    void Sample(float factor, bool isFinished)
    {
        float val = Math.Clamp(factor, 0f, 1f);
        const float pi = (float)Math.PI;
        if (method == Method.EaseIn) val = 1f - MathF.Sin(0.5f * pi * (1f - val));
        else if (method == Method.EaseOut) val = MathF.Sin(0.5f * pi * val);
        OnUpdate(val, isFinished);
    }

    public void Play(bool forward)
    {
        mAmountPerDelta = Math.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
    }

    public void Reset()
    {
        mStarted = false;
        mFactor = mAmountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Math.Abs(comp.mAmountPerDelta);
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.onFinished = null;
        comp.enabled = true;
        return comp;
    }

    // Begin's ending for a zero duration: jump to the end at once.
    protected static T Finish<T>(T comp, float duration) where T : UITweener
    {
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float alpha
    {
        get
        {
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) return p.alpha;
            UIWidget w = GetComponentInChildren<UIWidget>();
            return w != null ? w.alpha : 0f;
        }
        set
        {
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) { p.alpha = value; return; }
            UIWidget w = GetComponentInChildren<UIWidget>();
            if (w != null) w.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { alpha = from + (to - from) * Math.Clamp(factor, 0f, 1f); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;
        return Finish(comp, duration);
    }
}

/// <summary>
/// There is no static Begin here, unlike NGUI's TweenPosition.Begin; TweenScale below lacks it too.
/// </summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { position = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { scale = from * (1f - factor) + to * factor; }
}

/// <summary>
/// This tween and the five NGUI tweens after it (colour, transform, volume, field of view,
/// orthographic size) change nothing here; in NGUI each sets its property from the factor.
/// </summary>
public class TweenRotation : UITweener { protected override void OnUpdate(float factor, bool isFinished) { } }
public class TweenColor : UITweener { protected override void OnUpdate(float factor, bool isFinished) { } }
public class TweenTransform : UITweener { protected override void OnUpdate(float factor, bool isFinished) { } }
public class TweenVolume : UITweener { protected override void OnUpdate(float factor, bool isFinished) { } }
public class TweenFOV : UITweener { protected override void OnUpdate(float factor, bool isFinished) { } }
public class TweenOrthoSize : UITweener { protected override void OnUpdate(float factor, bool isFinished) { } }
public class TweenActorAlpha : UITweener { protected override void OnUpdate(float factor, bool isFinished) { } }
public class TweenCirclePosition : UITweener { protected override void OnUpdate(float factor, bool isFinished) { } }
public class TweenEulerAngle : UITweener { protected override void OnUpdate(float factor, bool isFinished) { } }
public class TweenFillAmount : UITweener { protected override void OnUpdate(float factor, bool isFinished) { } }
public class TweenNumber : UITweener { protected override void OnUpdate(float factor, bool isFinished) { } }
public class TweenNumberSprite : UITweener { protected override void OnUpdate(float factor, bool isFinished) { } }
public class TweenScrollBar : UITweener { protected override void OnUpdate(float factor, bool isFinished) { } }
