// Stand-in for the Unity engine (UnityEngine): Object, Component, Behaviour and the script attributes.
using System;

namespace UnityEngine;

public class Object
{
    internal string m_name;
    internal bool m_destroyed;
    static int s_nextId;
    int m_id = System.Threading.Interlocked.Increment(ref s_nextId);
    internal Object CloneObject() { var o = (Object)MemberwiseClone(); o.m_id = System.Threading.Interlocked.Increment(ref s_nextId); return o; }

    public string name
    {
        get { return this is Component c ? (c.gameObject != null ? c.gameObject.m_name : null) : m_name; }
        set { if (this is Component c) { if (c.gameObject != null) c.gameObject.m_name = value; } else m_name = value; }
    }
    public override int GetHashCode() => m_id;
    public override bool Equals(object other) => other is Object o ? this == o : (other == null && m_destroyed);
    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.m_destroyed;
    public static bool operator ==(Object a, Object b)
    {
        bool an = !a, bn = !b;
        if (an || bn) return an && bn;
        return ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static void Destroy(Object obj) => Player.Destroy(obj, 0f);
    public static void Destroy(Object obj, float t) => Player.Destroy(obj, t);
    public static void DestroyObject(Object obj) => Player.Destroy(obj, 0f);
    public static void DontDestroyOnLoad(Object target) => Player.DontDestroyOnLoad(target);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Player.Instantiate(original, position, rotation);
    public static T Instantiate<T>(T original) where T : Object { return (T)Player.Instantiate(original, null, null); }
    public static Object[] FindObjectsOfType(Type type) => Player.FindObjectsOfType(type).ToArray();
}

public class Component : Object
{
    internal GameObject m_go;
    internal bool m_awoken, m_started;

    public GameObject gameObject => m_go;
    public Transform transform => m_go != null ? m_go.transform : null;

    // Unity 4 shortcut properties.
    public Animation animation => GetComponent<Animation>();
    public Collider collider => GetComponent<Collider>();

    public T GetComponent<T>() => m_go.GetComponent<T>();
    public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>() => m_go.GetComponentsInChildren<T>(false);
    public T[] GetComponentsInChildren<T>(bool includeInactive) => m_go.GetComponentsInChildren<T>(includeInactive);

}

public class Behaviour : Component
{
    [SerializeField] internal bool m_Enabled = true;
    internal bool m_enableSent;

    public bool enabled
    {
        get { return m_Enabled; }
        set
        {
            if (m_Enabled == value) return;
            m_Enabled = value;
            if (m_go != null && !m_go.m_isAsset && m_awoken && m_go.activeInHierarchy)
            {
                if (value) Player.SendEnable(this); else Player.SendDisable(this);
            }
        }
    }
}

public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

/// <summary>
/// Only one required type can be given here; Unity's RequireComponent also has constructors taking
/// two or three types.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0;
    public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
}
[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
