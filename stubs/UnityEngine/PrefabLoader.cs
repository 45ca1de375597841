// Stand-in for the Unity engine (UnityEngine): builds prefab assets from <path>.prefab.json files.
//
// Format:
//   { "name": "X", "active": true, "position": [x,y,z],
//     "components": [ { "type": "TypeName", "enabled": true, "fields": { "f": literal, ... } } ],
//     "children": [ { ...same shape... } ] }
// "type" is a component class: simple name, full name ("UnityEngine.AudioSource") or nested ("Outer+Inner").
// "fields" sets fields (public or not, searched up the class chain) or, failing that, writable properties.
// Literals: numbers, strings, bools; enum names as strings (or numbers); [x,y,z] for a Vector3; JSON arrays
// for T[] and List<T>; a JSON object for a serializable class (its fields by name).
// A GameObject/Transform/Component field takes a path from the prefab root ("" or "." = root, "A/B" = child
// path) and gets that object or its component of the field's type; arrays of such paths for T[] / List<T>.
// Legacy Animation:
//   { "type": "Animation", "fields": { "playAutomatically": true,
//     "clips": [ { "name": "OneTipsTop", "length": 2.0, "wrapMode": "Once",
//                  "events": [ { "function": "OnAniEnd", "time": 1.0 } ] } ] } }
// Prefab assets are not scene objects: no messages, not found by GameObject.Find, not destroyed by LoadLevel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

static class PrefabLoader
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    internal static GameObject Load(string json, string name)
    {
        using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
        {
            var pending = new List<KeyValuePair<Component, JsonElement>>();
            GameObject root;
            bool saved = Player.s_assetMode;
            Player.s_assetMode = true;
            try
            {
                root = Build(doc.RootElement, null, pending);
                foreach (var p in pending) SetMembers(p.Key, p.Value, root);
            }
            finally { Player.s_assetMode = saved; }
            if (string.IsNullOrEmpty(root.m_name)) root.m_name = name;
            return root;
        }
    }

    static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> pending)
    {
        var g = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject");
        if (e.TryGetProperty("active", out var a)) g.m_activeSelf = a.GetBoolean();
        var t = g.transform;
        if (e.TryGetProperty("position", out var p)) t.localPosition = (Vector3)Convert(p, typeof(Vector3), null);
        if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
        if (e.TryGetProperty("components", out var comps))
            foreach (var c in comps.EnumerateArray())
            {
                string typeName = c.GetProperty("type").GetString();
                var type = Player.FindComponentType(typeName);
                if (type == null) { Debug.LogError("Prefab " + g.m_name + ": unknown component type " + typeName); continue; }
                var comp = type == typeof(Transform) ? t : g.AddComponent(type);
                if (c.TryGetProperty("enabled", out var en) && comp is Behaviour b) b.m_Enabled = en.GetBoolean();
                if (c.TryGetProperty("fields", out var f)) pending.Add(new KeyValuePair<Component, JsonElement>(comp, f));
            }
        if (e.TryGetProperty("children", out var children))
            foreach (var ch in children.EnumerateArray()) Build(ch, t, pending);
        return g;
    }

    static void SetMembers(object target, JsonElement fields, GameObject root)
    {
        foreach (var prop in fields.EnumerateObject())
        {
            try
            {
                if (!SetMember(target, prop.Name, prop.Value, root))
                    Debug.LogError("Prefab " + (root != null ? root.m_name : "") + ": " + target.GetType().Name + " has no field " + prop.Name);
            }
            catch (Exception ex) { Debug.LogError("Prefab " + (root != null ? root.m_name : "") + ": cannot set " + target.GetType().Name + "." + prop.Name + ": " + ex.Message); }
        }
    }

    static bool SetMember(object target, string name, JsonElement value, GameObject root)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, All | BindingFlags.DeclaredOnly);
            if (f != null && !f.IsStatic) { f.SetValue(target, Convert(value, f.FieldType, root)); return true; }
        }
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
            if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) { p.SetValue(target, Convert(value, p.PropertyType, root)); return true; }
        }
        return false;
    }

    static float[] Floats(JsonElement e)
    {
        var l = new List<float>();
        foreach (var x in e.EnumerateArray()) l.Add(x.GetSingle());
        while (l.Count < 4) l.Add(0f);
        return l.ToArray();
    }

    static GameObject Resolve(GameObject root, string path)
    {
        if (root == null) return null;
        if (path == "" || path == ".") return root;
        var t = root.transform.Find(path);
        if (t == null) Debug.LogError("Prefab " + root.m_name + ": no object at path " + path);
        return t != null ? t.m_go : null;
    }

    internal static object Convert(JsonElement e, Type type, GameObject root)
    {
        if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type == typeof(GameObject)) return Resolve(root, e.GetString());
        if (typeof(Component).IsAssignableFrom(type))
        {
            var g = Resolve(root, e.GetString());
            return g != null ? g.GetComponent(type) : null;
        }
        if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
        if (type.IsEnum)
            return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString(), true) : Enum.ToObject(type, e.GetInt64());
        if (type == typeof(bool)) return e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.GetBoolean();
        if (type.IsPrimitive || type == typeof(decimal))
        {
            object raw = e.ValueKind == JsonValueKind.String ? (object)e.GetString() : e.GetDouble();
            return System.Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
        }
        if (type == typeof(Vector3)) { var v = Floats(e); return new Vector3(v[0], v[1], v[2]); }
        if (type.IsArray)
        {
            var et = type.GetElementType();
            var arr = Array.CreateInstance(et, e.GetArrayLength());
            int i = 0;
            foreach (var x in e.EnumerateArray()) arr.SetValue(Convert(x, et, root), i++);
            return arr;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var et = type.GetGenericArguments()[0];
            var list = (IList)Activator.CreateInstance(type);
            foreach (var x in e.EnumerateArray()) list.Add(Convert(x, et, root));
            return list;
        }
        if (e.ValueKind == JsonValueKind.Object)
        {
            var obj = Activator.CreateInstance(type, true);
            SetMembers(obj, e, root);
            return obj;
        }
        throw new FormatException("cannot convert " + e.GetRawText() + " to " + type.Name);
    }
}
