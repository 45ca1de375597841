// Stand-in for the Unity engine (UnityEngine): Transform hierarchy with real local/world math.
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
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
    /// <summary>
    /// Per-axis product that ignores rotation, unlike Unity, whose lossy scale comes from the full
    /// world matrix when a rotated parent is scaled unevenly.
    /// </summary>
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

    public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
    public int childCount => m_children.Count;
    public Transform GetChild(int index) => m_children[index];

    // A new parent keeps the world position, rotation and scale, as in Unity.
    public Transform parent
    {
        get => m_parent;
        set
        {
            if (value == m_parent) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            Player.ChangeActivation(m_go, () =>
            {
                if (m_parent != null) m_parent.m_children.Remove(this);
                m_parent = value;
                if (value != null) value.m_children.Add(this);
            });
            position = wp; rotation = wr;
            var ps = value == null ? Vector3.one : value.lossyScale;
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
}
