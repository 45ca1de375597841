// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{

    public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine, null);
    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
    public Coroutine StartCoroutine(string methodName, object value)
    {
        var m = Player.FindMethod(GetType(), methodName, value != null ? 1 : 0);
        if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
        {
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
        if (!Player.CanStartCoroutine(this)) return null;
        object result;
        if (!Player.Call(this, m, value, out result) || result == null) return null;
        return Player.StartCoroutine(this, (IEnumerator)result, methodName);
    }
    public void StopCoroutine(string methodName) => Player.StopCoroutines(this, c => c.m_methodName == methodName);
    public void StopAllCoroutines() => Player.StopCoroutines(this, c => true);
}

public class YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour m_owner;
    internal string m_methodName;
    internal readonly Stack<IEnumerator> m_stack = new();
    internal object m_wait;
    internal int m_readyFrame;
    internal float m_until;
    internal bool m_done;

    // Runs the routine up to its next yield; nested IEnumerators run in place.
    internal void Step()
    {
        while (!m_done)
        {
            var top = m_stack.Peek();
            bool moved;
            try { moved = top.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); m_done = true; return; }
            if (!moved)
            {
                m_stack.Pop();
                if (m_stack.Count == 0) m_done = true;
                continue;
            }
            var y = top.Current;
            if (y is IEnumerator nested) { m_stack.Push(nested); continue; }
            m_wait = y;
            m_readyFrame = Time.frameCount + 1;
            if (y is WaitForSeconds w) m_until = Time.time + w.m_seconds;
            return;
        }
    }

    internal bool Ready(bool endOfFrame)
    {
        if (m_wait is WaitForEndOfFrame) return endOfFrame;
        if (endOfFrame || Time.frameCount < m_readyFrame) return false;
        switch (m_wait)
        {
            case WaitForSeconds _: return Time.time >= m_until;
            case WWW www: return www.isDone;
            case AsyncOperation op: return op.isDone;
            case Coroutine co: return co.m_done;
            default: return true;
        }
    }
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal float m_seconds;
    public WaitForSeconds(float seconds) => m_seconds = seconds;
}
public sealed class WaitForEndOfFrame : YieldInstruction { }

public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; internal set; }
    public float progress { get; internal set; }
}
