// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> m_components = new();
    internal bool m_activeSelf = true, m_isAsset, m_dontDestroy;
    readonly Transform m_transform;

    public GameObject(string name)
    {
        m_name = name;
        m_isAsset = Player.s_assetMode;
        m_transform = new Transform();
        Attach(m_transform);
        if (!m_isAsset) Player.s_scene.Add(this);
    }

    public Transform transform => m_transform;
    public GameObject gameObject => this;
    public bool activeSelf => m_activeSelf;
    public bool activeInHierarchy
    {
        get
        {
            for (var t = m_transform; t != null; t = t.m_parent) if (!t.m_go.m_activeSelf) return false;
            return true;
        }
    }

    public Animation animation => GetComponent<Animation>();

    public void SetActive(bool value)
    {
        if (m_activeSelf == value) return;
        Player.ChangeActivation(this, () => m_activeSelf = value);
    }

    internal void Attach(Component c) { c.m_go = this; m_components.Add(c); }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
    public Component AddComponent(Type type)
    {
        foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
        var c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        if (!m_isAsset && activeInHierarchy) Player.Awaken(c);
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (var c in m_components) if (c is T t && !c.m_destroyed) return t;
        return default(T);
    }
    public Component GetComponent(Type type)
    {
        foreach (var c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
        return null;
    }
    public T[] GetComponents<T>()
    {
        var l = new List<T>();
        foreach (var c in m_components) if (c is T t && !c.m_destroyed) l.Add(t);
        return l.ToArray();
    }
    internal void Collect(Type type, bool includeInactive, List<Component> into)
    {
        if (!includeInactive && !activeInHierarchy) return;
        foreach (var c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) into.Add(c);
        foreach (var ch in m_transform.m_children.ToArray()) ch.m_go.Collect(type, includeInactive, into);
    }
    public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
    public T[] GetComponentsInChildren<T>(bool includeInactive)
    {
        var l = new List<Component>();
        Collect(typeof(T), includeInactive, l);
        return l.ConvertAll(c => (T)(object)c).ToArray();
    }
    public Component GetComponentInChildren(Type type)
    {
        var l = new List<Component>();
        Collect(type, false, l);
        return l.Count > 0 ? l[0] : null;
    }
    public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));

    public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
    public void SendMessage(string methodName, object value, SendMessageOptions options)
    {
        if (!Player.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }
    public static GameObject Find(string name) => Player.Find(name);
}
