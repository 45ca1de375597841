// Stand-in for the Unity engine (UnityEngine): Input with test hooks, KeyCode, touches, GUI events.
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

public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
    Comma = 44, Minus = 45, Period = 46, Slash = 47,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    Delete = 127,
    Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
    KeypadEnter = 271,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
    F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
    Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6, JoystickButton0 = 330
}

public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12 }
public sealed class Event
{
    public static Event current { get; set; }
    public EventType type { get; set; }
    public KeyCode keyCode { get; set; }
    public char character { get; set; }
}

public sealed class GUILayoutOption { }
// Nothing is drawn: the texts labelled during this frame's OnGUI are kept, in order, for a host or test to read.
public static class GUILayout
{
    internal static readonly List<string> s_labels = new();
    public static IReadOnlyList<string> labels => s_labels;
    public static void Label(string text, params GUILayoutOption[] options) => s_labels.Add(text);
}

public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
public static class Handheld
{
    public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
    {
        Debug.Log("Handheld.PlayFullScreenMovie: " + path);
        return true;
    }
}

public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }
