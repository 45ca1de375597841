// Stand-in for the Unity engine (UnityEngine): Transform hierarchy with real local/world math.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal Transform m_parent;
    internal readonly List<Transform> m_children = new();
    Vector3 m_pos, m_scale = Vector3.one;
    Quaternion m_rot = Quaternion.identity;

    public Vector3 localPosition { get => m_pos; set => m_pos = value; }
    public Quaternion localRotation { get => m_rot; set => m_rot = value; }
    public Vector3 localScale { get => m_scale; set => m_scale = value; }

    public Vector3 position
    {
        get { return m_parent == null ? m_pos : m_parent.TransformPoint(m_pos); }
        set { m_pos = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
    }
    public Quaternion rotation
    {
        get { return m_parent == null ? m_rot : m_parent.rotation * m_rot; }
        set { m_rot = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
    }
    public Vector3 lossyScale => m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale);

    public Vector3 TransformPoint(Vector3 p)
    {
        var v = m_rot * Vector3.Scale(m_scale, p) + m_pos;
        return m_parent == null ? v : m_parent.TransformPoint(v);
    }
    public Vector3 InverseTransformPoint(Vector3 p)
    {
        if (m_parent != null) p = m_parent.InverseTransformPoint(p);
        var v = Quaternion.Inverse(m_rot) * (p - m_pos);
        return new Vector3(Div(v.x, m_scale.x), Div(v.y, m_scale.y), Div(v.z, m_scale.z));
    }
    static float Div(float a, float b) => b == 0f ? 0f : a / b;


    public Transform parent { get => m_parent; set => SetParent(value, true); }
    public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
    public int childCount => m_children.Count;
    public Transform GetChild(int index) => m_children[index];
    public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }

    public void SetParent(Transform p) => SetParent(p, true);
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (p == m_parent) return;
        if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself"); return; }
        Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
        Player.ChangeActivation(m_go, () =>
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
        });
        if (worldPositionStays)
        {
            position = wp; rotation = wr;
            var ps = p == null ? Vector3.one : p.lossyScale;
            m_scale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
        }
    }

    public Transform Find(string name)
    {
        var t = this;
        foreach (var part in name.Split('/'))
        {
            if (part.Length == 0) continue;
            Transform next = null;
            foreach (var c in t.m_children) if (c.m_go.m_name == part) { next = c; break; }
            if (next == null) return null;
            t = next;
        }
        return t;
    }

    public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
}
