// Stand-in for the Unity engine (UnityEngine): Application, Time, Debug, Screen, SystemInfo and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public enum LogType { Error, Warning, Log, Exception }
public enum RuntimePlatform { Android }
public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
public enum SystemLanguage { }

public static class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public static event LogCallback logMessageReceived;
    internal static void RaiseLog(string condition, string stack, LogType type) => logMessageReceived?.Invoke(condition, stack, type);

    static string s_persistent;
    /// <summary>
    /// This stub always reports Android, whatever the host. Unity reports the platform the player
    /// actually runs on.
    /// </summary>
    public static RuntimePlatform platform => RuntimePlatform.Android;
    public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
    public static string persistentDataPath
    {
        get { return s_persistent ?? Path.Combine(AppContext.BaseDirectory, "PersistentData"); }
        // Unity offers no setter here. In this stub, setting the path also drops the cached
        // PlayerPrefs, so the next read loads PlayerPrefs.json from the new folder.
        set { s_persistent = value; PlayerPrefs.Drop(); }
    }
    public static string loadedLevelName { get; internal set; } = "";
    public static int targetFrameRate { get; set; } = 30;
    /// <summary>
    /// This stub returns a fixed value. Unity reports the device's current network state.
    /// </summary>
    public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

    public static void LoadLevel(string name) => Player.QueueLoad(name, false, null);
    public static AsyncOperation LoadLevelAdditiveAsync(string name) { var op = new AsyncOperation(); Player.QueueLoad(name, true, op); return op; }
    public static void Quit() { Debug.Log("Application.Quit"); Player.Quit(); }
    /// <summary>
    /// This stub only logs the address. Unity opens it in the system's browser.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
}

public static class Time
{
    public static float time { get; private set; }
    public static float deltaTime { get; private set; }
    public static float realtimeSinceStartup { get; private set; }
    public static float timeScale { get; set; } = 1f;
    internal static int frameCount;
    internal static void Advance(float dt)
    {
        frameCount++;
        deltaTime = dt * timeScale;
        time += deltaTime;
        realtimeSinceStartup += dt;
    }
    internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0f; timeScale = 1f; frameCount = 0; }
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
    public static void LogWarning(object message) => Write(LogType.Warning, "[Warning] ", S(message), null);
    public static void LogError(object message) => Write(LogType.Error, "[Error] ", S(message), null);
    public static void LogException(Exception exception) => Write(LogType.Exception, "Exception: ", exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
}

public enum ScreenOrientation { }
public static class SleepTimeout { public const int NeverSleep = -1; }

public static class Screen
{
    public static int width { get; private set; } = 960;
    public static int height { get; private set; } = 640;
    public static int sleepTimeout { get; set; }
    public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    internal static void Reset() { width = 960; height = 640; }
}

public static class SystemInfo
{
    public static int processorCount => Environment.ProcessorCount;
    /// <summary>
    /// This stub returns a fixed 2048. Unity reports the device's memory in megabytes.
    /// </summary>
    public static int systemMemorySize => 2048;
}

// Kept as JSON in <persistentDataPath>/PlayerPrefs.json: loaded on first use, written on Save.
public static class PlayerPrefs
{
    sealed class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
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
    static void Remove(string key) { var d = Data; d.ints.Remove(key); d.strings.Remove(key); }
    public static int GetInt(string key) => GetInt(key, 0);
    public static int GetInt(string key, int defaultValue) { lock (s_lock) return Data.ints.TryGetValue(key, out var v) ? v : defaultValue; }
    public static void SetInt(string key, int value) { lock (s_lock) { Remove(key); Data.ints[key] = value; } }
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
