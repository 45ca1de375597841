// Stand-in for the Unity engine (UnityEngine): the host-driven frame loop, script messages, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine;

public static class Player
{
    internal static bool s_assetMode, s_inFrame, s_quit;
    internal static readonly List<GameObject> s_scene = new();
    static readonly List<Coroutine> s_coroutines = new();
    static readonly List<Object> s_pendingDestroy = new();
    static readonly List<KeyValuePair<Object, float>> s_timedDestroy = new();
    static readonly Dictionary<string, Action> s_scenes = new();
    static readonly List<(string name, bool additive, AsyncOperation op)> s_loads = new();
    static readonly List<Action> s_posted = new();
    static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new();
    const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // ---- host API ----
    internal static void Post(Action a) => s_posted.Add(a);
    public static void RegisterScene(string name, Action build) => s_scenes[name] = build;

    public static void Frame(float deltaTime)
    {
        s_inFrame = true;
        try
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            var posted = s_posted.ToArray();
            s_posted.Clear();
            foreach (var a in posted) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
            foreach (var c in ActiveComponents()) TryStart(c);
            // No FixedUpdate is sent at any point in this frame, whereas Unity calls FixedUpdate
            // on its fixed timestep alongside the Update cycle.
            foreach (var c in ActiveComponents()) if (IsLive(c)) Send(c, "Update");
            RunCoroutines(false);
            foreach (var c in ActiveComponents()) if (IsLive(c)) Send(c, "LateUpdate");
            GUILayout.s_labels.Clear();
            // OnGUI is sent once per frame here, whereas Unity calls it once for each GUI event,
            // so a method usually runs several times a frame, at least for layout and repaint.
            foreach (var c in ActiveComponents()) if (IsLive(c)) Send(c, "OnGUI");
            RunCoroutines(true);
            ProcessDestroys();
            while (s_loads.Count > 0)
            {
                var l = s_loads[0];
                s_loads.RemoveAt(0);
                DoLoad(l.name, l.additive, l.op);
                ProcessDestroys();
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }
        finally { s_inFrame = false; }
    }

    public static void Run()
    {
        var sw = Stopwatch.StartNew();
        double last = 0, step = 1.0 / 30.0;
        while (!s_quit)
        {
            double now = sw.Elapsed.TotalSeconds;
            Frame((float)Math.Max(0, now - last));
            last = now;
            double rest = step - (sw.Elapsed.TotalSeconds - now);
            if (rest > 0) System.Threading.Thread.Sleep((int)(rest * 1000));
        }
        Quit();
    }

    public static void Reset()
    {
        foreach (var g in s_scene.ToArray()) if (!g.m_destroyed && g.transform.m_parent == null) DestroyNow(g);
        s_scene.Clear(); s_coroutines.Clear(); s_pendingDestroy.Clear(); s_timedDestroy.Clear();
        s_scenes.Clear(); s_loads.Clear(); s_posted.Clear();
        s_quit = false; s_inFrame = false;
        Time.Reset(); Input.Reset(); GUILayout.s_labels.Clear(); Screen.Reset(); PlayerPrefs.Drop(); Resources.ClearCache(); AndroidJavaObject.ResetSdk();
        Application.loadedLevelName = "";
    }

    internal static MethodInfo FindMethod(Type type, string name, int argc)
    {
        var key = (type, name, argc);
        MethodInfo found;
        lock (s_methods)
            if (s_methods.TryGetValue(key, out found)) return found;
        for (var t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
        {
            foreach (var m in t.GetMethods(Declared))
            {
                if (m.Name != name || m.IsGenericMethodDefinition) continue;
                int n = m.GetParameters().Length;
                if (n > 1) continue;
                if (found == null || n == argc) found = m;
            }
        }
        lock (s_methods) s_methods[key] = found;
        return found;
    }

    static object Arg(Type p, object value)
    {
        if (value == null) return p.IsValueType ? Activator.CreateInstance(p) : null;
        if (p.IsInstanceOfType(value)) return value;
        if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(p) && !p.IsEnum) return Convert.ChangeType(value, p);
        if (p.IsEnum) return Enum.ToObject(p, value);
        throw new ArgumentException("Cannot pass " + value.GetType().Name + " as " + p.Name);
    }

    // Calls a message method; exceptions are logged. Returns false if the argument did not fit.
    internal static bool Call(object target, MethodInfo m, object value, out object result)
    {
        result = null;
        var ps = m.GetParameters();
        object[] args = null;
        if (ps.Length == 1)
        {
            try { args = new[] { Arg(ps[0].ParameterType, value) }; }
            catch (Exception e) { Debug.LogError("Failed to call function " + m.Name + " of class " + target.GetType().Name + ": " + e.Message); return false; }
        }
        try { result = m.Invoke(target, args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        catch (Exception e) { Debug.LogException(e); }
        return true;
    }

    internal static void Send(Component c, string message)
    {
        var m = FindMethod(c.GetType(), message, 0);
        if (m != null && m.GetParameters().Length == 0) Call(c, m, null, out _);
    }

    internal static bool SendMessage(GameObject go, string name, object value)
    {
        if (!go) return false;
        bool any = false;
        for (int i = 0; i < go.m_components.Count; i++)
        {
            var c = go.m_components[i];
            if (!(c is MonoBehaviour) || c.m_destroyed) continue;
            var m = FindMethod(c.GetType(), name, value != null ? 1 : 0);
            if (m != null && Call(c, m, value, out _)) any = true;
        }
        return any;
    }

    internal static void Awaken(Component c)
    {
        if (c.m_destroyed) return;
        if (!c.m_awoken)
        {
            c.m_awoken = true;
            if (c is Behaviour) Send(c, "Awake");
        }
        if (c is Behaviour b && b.m_Enabled && !c.m_destroyed && c.m_go.activeInHierarchy) SendEnable(b);
    }
    internal static void SendEnable(Behaviour b) { if (b.m_enableSent) return; b.m_enableSent = true; Send(b, "OnEnable"); }
    internal static void SendDisable(Behaviour b) { if (!b.m_enableSent) return; b.m_enableSent = false; Send(b, "OnDisable"); }

    static void Subtree(GameObject g, List<GameObject> into)
    {
        into.Add(g);
        foreach (var c in g.transform.m_children.ToArray()) Subtree(c.m_go, into);
    }

    internal static void ChangeActivation(GameObject go, Action change)
    {
        if (go.m_isAsset) { change(); return; }
        var objs = new List<GameObject>();
        Subtree(go, objs);
        var before = objs.ConvertAll(o => o.activeInHierarchy);
        change();
        for (int i = 0; i < objs.Count; i++)
        {
            var g = objs[i];
            if (g.m_destroyed || g.activeInHierarchy == before[i]) continue;
            if (!before[i]) { for (int j = 0; j < g.m_components.Count; j++) Awaken(g.m_components[j]); }
            else
                foreach (var c in g.m_components.ToArray())
                {
                    if (c is Behaviour b) SendDisable(b);
                    if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
                }
        }
    }

    static List<Component> ActiveComponents()
    {
        var l = new List<Component>();
        foreach (var g in s_scene.ToArray())
            if (!g.m_destroyed && g.activeInHierarchy) l.AddRange(g.m_components);
        return l;
    }
    static bool IsLive(Component c)
    {
        return c is Behaviour b && b.m_Enabled && c.m_started && !c.m_destroyed && c.m_go.activeInHierarchy;
    }
    static void TryStart(Component c)
    {
        if (!(c is Behaviour b) || c.m_started || !c.m_awoken || !b.m_Enabled || c.m_destroyed || !c.m_go.activeInHierarchy) return;
        c.m_started = true;
        var m = FindMethod(c.GetType(), "Start", 0);
        if (m == null || m.GetParameters().Length != 0) return;
        Call(c, m, null, out object r);
        if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
    }

    internal static bool CanStartCoroutine(MonoBehaviour owner)
    {
        if (owner && (owner.m_go.m_isAsset || owner.m_go.activeInHierarchy)) return true;
        Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner ? owner.name : "null") + "' is inactive!");
        return false;
    }
    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
    {
        if (routine == null || !CanStartCoroutine(owner)) return null;
        var co = new Coroutine { m_owner = owner, m_methodName = name };
        co.m_stack.Push(routine);
        s_coroutines.Add(co);
        co.Step();
        return co;
    }
    internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
    {
        foreach (var c in s_coroutines) if (c.m_owner == (object)owner && !c.m_done && which(c)) c.m_done = true;
    }
    static void RunCoroutines(bool endOfFrame)
    {
        foreach (var c in s_coroutines.ToArray())
        {
            if (c.m_done) continue;
            if (!c.m_owner || !(c.m_owner.m_go.m_isAsset || c.m_owner.m_go.activeInHierarchy)) { c.m_done = true; continue; }
            if (c.Ready(endOfFrame)) c.Step();
        }
    }

    internal static void Destroy(Object obj, float t)
    {
        if (!obj) return;
        if (obj is GameObject g && g.m_isAsset || obj is Component c && c.m_go.m_isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
        if (t > 0) s_timedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        else if (!s_pendingDestroy.Contains(obj)) s_pendingDestroy.Add(obj);
    }
    static void ProcessDestroys()
    {
        for (int i = s_timedDestroy.Count - 1; i >= 0; i--)
            if (s_timedDestroy[i].Value <= Time.time) { s_pendingDestroy.Add(s_timedDestroy[i].Key); s_timedDestroy.RemoveAt(i); }
        while (s_pendingDestroy.Count > 0)
        {
            var list = s_pendingDestroy.ToArray();
            s_pendingDestroy.Clear();
            foreach (var o in list) DestroyNow(o);
        }
    }
    internal static void DestroyNow(Object obj)
    {
        if (!obj) return;
        if (obj is GameObject go)
        {
            var all = new List<GameObject>();
            Subtree(go, all);
            foreach (var g in all)
                if (!g.m_isAsset && g.activeInHierarchy)
                    foreach (var c in g.m_components.ToArray()) if (c is Behaviour b) SendDisable(b);
            foreach (var g in all)
                foreach (var c in g.m_components.ToArray()) if (c.m_awoken && !g.m_isAsset && c is Behaviour) Send(c, "OnDestroy");
            var p = go.transform.m_parent;
            if (p != null) { p.m_children.Remove(go.transform); go.transform.m_parent = null; }
            foreach (var g in all)
            {
                g.m_destroyed = true;
                foreach (var c in g.m_components) { c.m_destroyed = true; if (c is MonoBehaviour mb) StopCoroutines(mb, x => true); }
            }
            s_scene.RemoveAll(x => x.m_destroyed);
        }
        else if (obj is Component comp)
        {
            if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (comp is Behaviour b && !comp.m_go.m_isAsset && comp.m_go.activeInHierarchy) SendDisable(b);
            if (comp.m_awoken && comp is Behaviour) Send(comp, "OnDestroy");
            comp.m_go.m_components.Remove(comp);
            comp.m_destroyed = true;
            if (comp is MonoBehaviour mb) StopCoroutines(mb, x => true);
        }
        else obj.m_destroyed = true;
    }

    internal static void DontDestroyOnLoad(Object target)
    {
        var g = target as GameObject ?? (target as Component)?.m_go;
        if (g != null) g.transform.root.m_go.m_dontDestroy = true;
    }

    internal static void QueueLoad(string name, bool additive, AsyncOperation op)
    {
        // Called outside Frame, a non-async load builds the new scene immediately, whereas Unity
        // completes a LoadScene call on the next frame.
        if (s_inFrame || op != null) s_loads.Add((name, additive, op));
        else DoLoad(name, additive, null);
    }
    static void DoLoad(string name, bool additive, AsyncOperation op)
    {
        Action build;
        if (!s_scenes.TryGetValue(name, out build))
            Debug.LogError("Level '" + name + "' couldn't be loaded because no scene builder is registered under that name (Player.RegisterScene).");
        else
        {
            if (!additive)
            {
                foreach (var g in s_scene.ToArray())
                    if (!g.m_destroyed && g.transform.m_parent == null && !g.m_dontDestroy) DestroyNow(g);
                Application.loadedLevelName = name;
            }
            try { build(); } catch (Exception e) { Debug.LogException(e); }
        }
        if (op != null) { op.progress = 1f; op.isDone = true; }
    }

    internal static void Quit()
    {
        if (s_quit) return;
        s_quit = true;
        // Only OnApplicationQuit is sent here and the scene stays as it is, whereas Unity then
        // tears the scene down, which sends OnDisable and OnDestroy to its behaviours.
        foreach (var c in ActiveComponents()) if (c is Behaviour && !c.m_destroyed) Send(c, "OnApplicationQuit");
    }

    internal static GameObject Find(string name)
    {
        if (name == null) return null;
        bool rootOnly = name.StartsWith("/");
        var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
        foreach (var g in s_scene.ToArray())
        {
            if (g.m_destroyed || g.m_name != parts[0] || !g.activeInHierarchy) continue;
            if (rootOnly && g.transform.m_parent != null) continue;
            var t = parts.Length > 1 ? g.transform.Find(parts[1]) : g.transform;
            if (t != null && t.m_go.activeInHierarchy) return t.m_go;
        }
        return null;
    }
    internal static List<Object> FindObjectsOfType(Type type)
    {
        var l = new List<Object>();
        foreach (var g in s_scene.ToArray())
        {
            if (g.m_destroyed || !g.activeInHierarchy) continue;
            if (type.IsInstanceOfType(g)) l.Add(g);
            foreach (var c in g.m_components) if (type.IsInstanceOfType(c)) l.Add(c);
        }
        return l;
    }

    static Dictionary<string, Type> s_types;
    // Resolves a component type by simple name, full name or nested name (Outer+Inner) over all loaded assemblies.
    internal static Type FindComponentType(string name)
    {
        for (int pass = 0; pass < 2; pass++)
        {
            if (s_types == null || pass == 1)
            {
                var d = new Dictionary<string, Type>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
                    foreach (var t in types)
                    {
                        if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) continue;
                        d[t.FullName] = t;
                        string simple = t.FullName.Substring(t.FullName.LastIndexOf('.') + 1);
                        if (!d.TryGetValue(simple, out var old) || (t.Namespace == "UnityEngine" || (t.Namespace == null && old.Namespace != "UnityEngine"))) d[simple] = t;
                    }
                }
                s_types = d;
            }
            if (s_types.TryGetValue(name, out var found)) return found;
        }
        return null;
    }

    internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
    {
        if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
        var src = original as GameObject ?? (original as Component)?.m_go;
        if (src == null)
        {
            var copy = original.CloneObject();
            copy.m_name = original.m_name + "(Clone)";
            return copy;
        }
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        bool savedMode = s_assetMode;
        s_assetMode = false;
        GameObject root;
        try { root = CloneTree(src, null, map); } finally { s_assetMode = savedMode; }
        foreach (var pair in map)
            if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, sc.GetType(), map, 0);
        root.m_name = src.m_name + "(Clone)";
        var rt = root.transform;
        if (position.HasValue) { rt.localPosition = position.Value; rt.localRotation = rotation.Value; }
        else { rt.localPosition = src.transform.position; rt.localRotation = src.transform.rotation; }
        var all = new List<GameObject>();
        Subtree(root, all);
        foreach (var g in all)
            if (!g.m_destroyed && g.activeInHierarchy)
                for (int j = 0; j < g.m_components.Count; j++) Awaken(g.m_components[j]);
        return (Object)map[original];
    }

    static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
    {
        var g = new GameObject(src.m_name);
        g.m_activeSelf = src.m_activeSelf;
        map[src] = g; map[src.transform] = g.transform;
        var t = g.transform;
        t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
        if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
        foreach (var c in src.m_components)
        {
            if (c is Transform || c.m_destroyed) continue;
            var n = (Component)Activator.CreateInstance(c.GetType(), true);
            g.Attach(n);
            if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
            map[c] = n;
        }
        foreach (var ch in src.transform.m_children) CloneTree(ch.m_go, t, map);
        return g;
    }

    internal static bool IsSerialized(FieldInfo f)
    {
        return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
    }
    static bool IsSerializableType(Type t)
    {
        // Every value type passes this check, whereas Unity copies a field of a custom struct type
        // only when that struct is marked Serializable.
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType) return true;
        if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
        return t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t);
    }
    static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
    {
        for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(Declared))
                if (IsSerialized(f) && IsSerializableType(f.FieldType))
                    f.SetValue(dst, Remap(f.GetValue(src), map, depth));
    }
    static object Remap(object v, Dictionary<object, object> map, int depth)
    {
        if (v == null) return null;
        var t = v.GetType();
        if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
        if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
        if (v is Array a)
        {
            var n = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map, depth), i);
            return n;
        }
        if (v is IList list && t.IsGenericType)
        {
            var n = (IList)Activator.CreateInstance(t);
            foreach (var x in list) n.Add(Remap(x, map, depth));
            return n;
        }
        // Past this depth, or for a class without a parameterless constructor, the clone keeps the
        // very object the source holds, whereas Unity's serialized copy never shares plain class
        // instances between an original and its clone.
        if (depth > 6 || t.GetConstructor(Type.EmptyTypes) == null) return v;
        var copy = Activator.CreateInstance(t);
        CopyFields(v, copy, t, map, depth + 1);
        return copy;
    }
}
