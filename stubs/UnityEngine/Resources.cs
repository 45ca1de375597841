// Stand-in for the Unity engine (UnityEngine): Resources.Load from <dataPath>/Resources, cached per path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public static class Resources
{
    static readonly Dictionary<string, Object> s_cache = new();
    static readonly string[] s_exts = { ".prefab.json", ".txt", ".csv", ".json", ".bytes", ".png", ".jpg", ".wav" };
    internal static void ClearCache() { lock (s_cache) s_cache.Clear(); }

    public static Object Load(string path) => Load(path, typeof(Object));
    public static Object Load(string path, Type systemTypeInstance)
    {
        if (string.IsNullOrEmpty(path)) return null;
        if (systemTypeInstance == null) systemTypeInstance = typeof(Object);
        // Only one Resources folder, directly under dataPath, is searched, whereas Unity merges
        // every folder named Resources anywhere under Assets.
        string root = Path.Combine(Application.dataPath, "Resources");
        foreach (var ext in s_exts)
        {
            string file = Path.Combine(root, path + ext);
            string key = file + "|" + ext;
            Object asset;
            lock (s_cache)
            {
                if (!s_cache.TryGetValue(key, out asset) || !asset)
                {
                    if (!File.Exists(file)) continue;
                    asset = LoadFile(file, ext, Path.GetFileName(path));
                    if (asset == null) continue;
                    s_cache[key] = asset;
                }
            }
            if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
        }
        return null;
    }

    static Object LoadFile(string file, string ext, string name)
    {
        try
        {
            switch (ext)
            {
                case ".prefab.json": return PrefabLoader.Load(File.ReadAllText(file), name);
                case ".png":
                case ".jpg":
                    var tex = new Texture2D(2, 2) { m_name = name };
                    tex.LoadImage(File.ReadAllBytes(file));
                    return tex;
                case ".wav": return AudioClip.FromWav(name, File.ReadAllBytes(file));
                default: return new TextAsset(name, File.ReadAllBytes(file));
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Resources.Load: cannot read " + file + ": " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// Nothing is unloaded, and the operation is already done, unlike Unity, which frees
    /// unreferenced assets over time.
    /// </summary>
    public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
}
