// Stand-in for the Unity engine (UnityEngine): WWW (http through HttpClient on a background task; file:// and
// jar:file://<X>!/assets/<Y> read from disk), WWWForm and Caching (what LoadFromCacheOrDownload fetched, kept
// per URL and version under <persistentDataPath>/Caching).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine;

public sealed class WWWForm
{
    internal readonly List<KeyValuePair<string, string>> m_fields = new();
    public void AddField(string fieldName, string value) => m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    public byte[] data
    {
        get
        {
            var sb = new StringBuilder();
            foreach (var f in m_fields) { if (sb.Length > 0) sb.Append('&'); sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value)); }
            return Encoding.UTF8.GetBytes(sb.ToString());
        }
    }
}

public sealed class WWW
{
    static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
    volatile bool m_done;
    volatile float m_progress;
    byte[] m_bytes = new byte[0];
    string m_error;
    string m_cacheFile;

    public string url { get; private set; }
    public bool isDone => m_done;
    public float progress => m_done ? 1f : m_progress;
    public string error => m_done ? m_error : null;
    public byte[] bytes => m_done ? m_bytes : new byte[0];
    public string text
    {
        get
        {
            var b = bytes;
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }
    }
    public WWW(string url) => Start(url, null, null);
    public WWW(string url, WWWForm form) => Start(url, form != null ? form.data : null, form != null ? "application/x-www-form-urlencoded" : null);
    WWW() { }
    /// <summary>
    /// The crc argument is ignored in this stub, whereas Unity compares a non-zero crc with the
    /// downloaded bundle and reports a mismatch as an error.
    /// </summary>
    public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
    {
        var w = new WWW { m_cacheFile = Caching.FileOf(url, version) };
        if (File.Exists(w.m_cacheFile)) { w.url = url; w.Finish(File.ReadAllBytes(w.m_cacheFile), null); }
        else w.Start(url, null, null);
        return w;
    }

    void Start(string u, byte[] post, string contentType)
    {
        url = u;
        if (u == null) { Finish(null, "URL is null"); return; }
        if (u.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || u.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage resp;
                    if (post != null)
                    {
                        var content = new ByteArrayContent(post);
                        content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                        resp = await s_http.PostAsync(u, content);
                    }
                    else resp = await s_http.GetAsync(u);
                    // Progress in this stub only steps to 0.5 once the response arrives and to 1
                    // when done, whereas Unity's WWW reports how much of the body has come in.
                    m_progress = 0.5f;
                    var data = await resp.Content.ReadAsByteArrayAsync();
                    int code = (int)resp.StatusCode;
                    Finish(data, code >= 400 ? code + " " + resp.ReasonPhrase : null);
                }
                catch (Exception e) { Finish(null, (e.InnerException ?? e).Message); }
            });
            return;
        }
        string path = LocalPath(u);
        try { Finish(File.ReadAllBytes(path), null); }
        catch (Exception) { Finish(null, "Couldn't open file " + path); }
    }

    // file://<path>, jar:file://<X>!/assets/<Y> (Android StreamingAssets) -> <X>/StreamingAssets/<Y>, or a plain path.
    internal static string LocalPath(string u)
    {
        if (u.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
        {
            string rest = u.Substring("jar:file://".Length);
            int bang = rest.IndexOf("!/assets", StringComparison.Ordinal);
            if (bang >= 0)
            {
                string x = rest.Substring(0, bang), y = rest.Substring(bang + "!/assets".Length).TrimStart('/');
                return Path.Combine(x, "StreamingAssets", y);
            }
            return rest;
        }
        if (u.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
        {
            string p = Uri.UnescapeDataString(u.Substring("file://".Length));
            if (p.Length > 2 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
            return p;
        }
        return u;
    }

    void Finish(byte[] data, string err)
    {
        m_bytes = data ?? new byte[0];
        m_error = err;
        if (err == null && m_cacheFile != null && !File.Exists(m_cacheFile))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_cacheFile));
            File.WriteAllBytes(m_cacheFile, m_bytes);
        }
        m_progress = 1f;
        m_done = true;
    }
}

public static class Caching
{
    // One folder per URL (named by its hash), one file per version.
    internal static string FileOf(string url, int version)
    {
        string key = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(url)));
        return Path.Combine(Application.persistentDataPath, "Caching", key, version.ToString());
    }
    public static bool IsVersionCached(string url, int version) => File.Exists(FileOf(url, version));
}
