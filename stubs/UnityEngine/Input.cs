// Stand-in for the Unity engine (UnityEngine): Input with a test hook for keys, GUILayout labels, Handheld.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Input
{
    static readonly HashSet<KeyCode> s_queued = new(), s_held = new HashSet<KeyCode>();

    public static Vector3 mousePosition { get; set; }

    // Test hook: the key is down during the next frame only.
    public static void SimulateKeyDown(KeyCode key) => s_queued.Add(key);

    internal static void BeginFrame()
    {
        s_held.Clear();
        s_held.UnionWith(s_queued);
        s_queued.Clear();
    }
    internal static void Reset() { s_queued.Clear(); s_held.Clear(); mousePosition = Vector3.zero; }

    public static bool GetKey(KeyCode key) => s_held.Contains(key);
}

public struct Touch { }

public enum KeyCode { Escape }

public enum EventType { }
public sealed class Event { }

public sealed class GUILayoutOption { }
// Nothing is drawn: the texts labelled during this frame's OnGUI are kept, in order, for a host or test to read.
public static class GUILayout
{
    internal static readonly List<string> s_labels = new();
    public static IReadOnlyList<string> labels => s_labels;
    public static void Label(string text, params GUILayoutOption[] options) => s_labels.Add(text);
}

public enum FullScreenMovieControlMode { CancelOnInput }
public static class Handheld
{
    public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
    {
        Debug.Log("Handheld.PlayFullScreenMovie: " + path);
        return true;
    }
}

public enum PrimitiveType { }
