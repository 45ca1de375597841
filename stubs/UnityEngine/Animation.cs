// Stand-in for the Unity engine (UnityEngine): legacy Animation. Nothing moves; clip time advances with scaled
// time and each clip event is sent by SendMessage to the Animation's GameObject when its time is passed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Only Once and Loop exist here, numbered 0 and 1; Unity's WrapMode also has Default, PingPong and
/// ClampForever and numbers them differently.
/// </summary>
public enum WrapMode { Once, Loop }

public sealed class AnimationEvent
{
    public string functionName;
    public float time;
    string function { set => functionName = value; }
}

public sealed class AnimationClip : Object
{
    public float length { get; set; }
    public WrapMode wrapMode { get; set; }
    public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
}

public sealed class AnimationState
{
    internal Animation m_owner;
    internal float m_eventTime = -1f;
    float m_time;
    public AnimationClip clip { get; internal set; }
    public string name { get; set; }
    public bool enabled { get; set; }
    public WrapMode wrapMode { get; set; }
    public float length => clip != null ? clip.length : 0f;
    public float time { get => m_time; set { m_time = value; if (value <= 0f) m_eventTime = -1f; } }
    public float normalizedTime { get => length > 0 ? m_time / length : 0f; set => time = value * length; }
}

public sealed class Animation : Behaviour, IEnumerable
{
    [SerializeField] AnimationClip[] clips = new AnimationClip[0];
    [SerializeField] AnimationClip m_clip;
    [SerializeField] bool m_playAutomatically = true;
    List<AnimationState> m_states;

    public AnimationClip clip { get => m_clip ?? (clips.Length > 0 ? clips[0] : null); set => m_clip = value; }
    public bool playAutomatically { get => m_playAutomatically; set => m_playAutomatically = value; }

    List<AnimationState> States
    {
        get
        {
            if (m_states == null)
            {
                m_states = new List<AnimationState>();
                foreach (var c in clips) if (c != null) AddState(c, c.name);
                if (m_clip != null && GetState(m_clip.name) == null) AddState(m_clip, m_clip.name);
            }
            return m_states;
        }
    }
    AnimationState AddState(AnimationClip c, string name)
    {
        var s = new AnimationState { m_owner = this, clip = c, name = name, wrapMode = c.wrapMode };
        m_states.Add(s);
        return s;
    }
    AnimationState GetState(string name) => m_states.Find(s => s.name == name);

    public AnimationState this[string name] => States.Find(s => s.name == name);
    public IEnumerator GetEnumerator() => States.ToArray().GetEnumerator();
    public int GetClipCount() => States.Count;
    public AnimationClip GetClip(string name) { var s = this[name]; return s != null ? s.clip : null; }

    public bool isPlaying => States.Exists(s => s.enabled);

    public bool Play() { var c = clip; return c != null && Play(States.Exists(s => s.name == c.name) ? c.name : States[0].name); }
    public bool Play(string animation)
    {
        var st = this[animation];
        if (st == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
        foreach (var s in States) if (s != st && s.enabled) { s.enabled = false; s.time = 0f; }
        st.enabled = true;
        return true;
    }
    public void Rewind() { foreach (var s in States) s.time = 0f; }
    /// <summary>
    /// Does nothing here; Unity's Sample applies the current states' pose to the object at once.
    /// </summary>
    public void Sample() { }

    void OnEnable() { if (m_playAutomatically && clip != null && !isPlaying) Play(); }

    void Update()
    {
        foreach (var s in States.ToArray())
        {
            if (!s.enabled) continue;
            // Time always advances at speed 1; Unity's AnimationState also scales it by a speed
            // field, which this stub lacks.
            s.time = s.time + Time.deltaTime;
            Advance(s);
        }
    }

    // Delivers the events between the last delivered time and the state's time, then wraps or ends the state.
    void Advance(AnimationState s)
    {
        float len = s.length;
        bool loop = s.wrapMode == WrapMode.Loop;
        for (int guard = 0; guard < 1000 && s.enabled; guard++)
        {
            float upTo = Math.Min(s.time, len);
            Fire(s, upTo);
            if (s.time < len) return;
            if (loop && len > 0f) { s.time = s.time - len; s.m_eventTime = -1f; continue; }
            s.enabled = false;
            s.time = 0f;
        }
    }
    void Fire(AnimationState s, float upTo)
    {
        var evs = s.clip != null ? s.clip.events : null;
        float from = s.m_eventTime;
        s.m_eventTime = upTo;
        if (evs == null || !gameObject) return;
        foreach (var e in evs)
            if (e.time > from && e.time <= upTo && !string.IsNullOrEmpty(e.functionName))
            {
                if (!Player.SendMessage(gameObject, e.functionName, e))
                    Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + s.name + "' has no receiver!");
            }
    }
}
