using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the engine stand-in as the start does: the Login scene, then frames.</summary>
public static class Engine
{
    public const float Step = 1f / 30f;

    // Every test's PlayerPrefs folder lies under one folder, emptied when a run starts.
    static readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests");

    static Engine()
    {
        if (Directory.Exists(Root))
        {
            Directory.Delete(Root, true);
        }
    }

    /// <summary>A fresh world with its own PlayerPrefs folder; prefs may be set before the scene starts.</summary>
    public static void Reset(Action prefs = null)
    {
        Player.Reset();
        Application.persistentDataPath = Path.Combine(Root, Guid.NewGuid().ToString("N"));
        // As in a new process: the game's statics start over.
        Main._8kry._oJkZ.__rN5();
        Main._8kry = new GameData();
        Main.isClickBackToLogin = false;
        SetStatic(typeof(Main), "isSTC", false);
        SetStatic(typeof(PanelSGLogin), "_isFirstAssetBundleLoaded", false);
        SetStatic(typeof(Main), "lastShowMessageTime", 0f);
        Main.mAudioSources.Clear();
        Main.mAudioLoopSources.Clear();
        Main.inShowTimeOut = false;
        Main.flagBackToLogin = false;
        Main._1AKF = true;
        if (prefs != null)
        {
            prefs();
        }
    }

    /// <summary>The Login scene loaded and started, as examples/Login does.</summary>
    public static void StartLogin(Action prefs = null)
    {
        Reset(prefs);
        LoginScene.Register();
        Application.LoadLevel("Login");
        Frames(2);
    }

    static void SetStatic(Type type, string name, object value)
    {
        type.GetField(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, value);
    }

    public static void Frames(int count, float dt = Step)
    {
        for (int i = 0; i < count; i++)
        {
            Player.Frame(dt);
        }
    }

    /// <summary>Runs frames (with a little real time each, for sockets and web requests) until the condition holds.</summary>
    public static bool RunUntil(Func<bool> condition, float gameSeconds = 10f)
    {
        for (float t = 0; t < gameSeconds; t += Step)
        {
            if (condition())
            {
                return true;
            }
            Player.Frame(Step);
            Thread.Sleep(2);
        }
        return condition();
    }
}
