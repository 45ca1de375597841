// Stand-in for the Unity engine (UnityEngine): Application, Time, Debug, Screen, SystemInfo and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

public static class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public static event LogCallback logMessageReceived;
    internal static void RaiseLog(string condition, string stack, LogType type) => logMessageReceived?.Invoke(condition, stack, type);

    static string s_persistent;
    public static RuntimePlatform platform => RuntimePlatform.Android;
    public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
    public static string persistentDataPath
    {
        get { return s_persistent ?? Path.Combine(AppContext.BaseDirectory, "PersistentData"); }
        set { s_persistent = value; PlayerPrefs.Drop(); }
    }
    public static string loadedLevelName { get; internal set; } = "";
    public static int targetFrameRate { get; set; } = 30;
    public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

    public static void LoadLevel(string name) => Player.QueueLoad(name, false, null);
    public static AsyncOperation LoadLevelAdditiveAsync(string name) { var op = new AsyncOperation(); Player.QueueLoad(name, true, op); return op; }
    public static void Quit() { Debug.Log("Application.Quit"); Player.Quit(); }
    public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
}

public static class Time
{
    public static float time { get; private set; }
    public static float deltaTime { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    public static float realtimeSinceStartup { get; private set; }
    public static float timeScale { get; set; } = 1f;
    public static int frameCount { get; private set; }
    internal static void Advance(float dt)
    {
        frameCount++;
        unscaledDeltaTime = dt;
        deltaTime = dt * timeScale;
        time += deltaTime;
        realtimeSinceStartup += dt;
    }
    internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f; timeScale = 1f; frameCount = 0; }
}

public static class Debug
{
    static readonly object s_lock = new object();
    static void Write(LogType type, string prefix, string msg, string stack)
    {
        lock (s_lock) Console.WriteLine(prefix + msg + (string.IsNullOrEmpty(stack) ? "" : Environment.NewLine + stack));
        try { Application.RaiseLog(msg, stack ?? "", type); } catch (Exception) { }
    }
    static string S(object o) => o == null ? "Null" : o.ToString();
    public static void Log(object message) => Write(LogType.Log, "[Log] ", S(message), null);
    public static void Log(object message, Object context) => Log(message);
    public static void LogWarning(object message) => Write(LogType.Warning, "[Warning] ", S(message), null);
    public static void LogWarning(object message, Object context) => LogWarning(message);
    public static void LogError(object message) => Write(LogType.Error, "[Error] ", S(message), null);
    public static void LogError(object message, Object context) => LogError(message);
    public static void LogException(Exception exception) => Write(LogType.Exception, "Exception: ", exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
    public static void LogException(Exception exception, Object context) => LogException(exception);
}

public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

public static class Screen
{
    public static int width { get; private set; } = 960;
    public static int height { get; private set; } = 640;
    public static bool fullScreen { get; set; } = true;
    public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    internal static void Reset() { width = 960; height = 640; fullScreen = true; sleepTimeout = SleepTimeout.SystemSetting; orientation = ScreenOrientation.LandscapeLeft; }
}

public static class SystemInfo
{
    public static int processorCount => Environment.ProcessorCount;
    public static int systemMemorySize => 2048;
}

// Kept as JSON in <persistentDataPath>/PlayerPrefs.json: loaded on first use, written on Save.
public static class PlayerPrefs
{
    sealed class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, float> floats { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
    static Store s_store;
    static readonly object s_lock = new object();
    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
    internal static void Drop() { lock (s_lock) s_store = null; }
    static Store Data
    {
        get
        {
            if (s_store == null)
            {
                s_store = new Store();
                try { if (File.Exists(FilePath)) s_store = System.Text.Json.JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store(); }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
            }
            return s_store;
        }
    }
    static void Remove(string key) { var d = Data; d.ints.Remove(key); d.floats.Remove(key); d.strings.Remove(key); }
    public static int GetInt(string key) => GetInt(key, 0);
    public static int GetInt(string key, int defaultValue) { lock (s_lock) return Data.ints.TryGetValue(key, out var v) ? v : defaultValue; }
    public static void SetInt(string key, int value) { lock (s_lock) { Remove(key); Data.ints[key] = value; } }
    public static float GetFloat(string key) => GetFloat(key, 0f);
    public static float GetFloat(string key, float defaultValue) { lock (s_lock) return Data.floats.TryGetValue(key, out var v) ? v : defaultValue; }
    public static void SetFloat(string key, float value) { lock (s_lock) { Remove(key); Data.floats[key] = value; } }
    public static string GetString(string key) => GetString(key, "");
    public static string GetString(string key, string defaultValue) { lock (s_lock) return Data.strings.TryGetValue(key, out var v) ? v : defaultValue; }
    public static void SetString(string key, string value) { lock (s_lock) { Remove(key); Data.strings[key] = value ?? ""; } }
    public static void Save()
    {
        lock (s_lock)
        {
            try
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Data));
            }
            catch (Exception e) { Debug.LogError("PlayerPrefs: cannot write " + FilePath + ": " + e.Message); }
        }
    }
}
