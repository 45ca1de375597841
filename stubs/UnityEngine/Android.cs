// Stand-in for the Unity engine (UnityEngine): AndroidJavaObject/AndroidJavaClass. The only Java object is the
// current activity, which stands in for the sign-in SDK plug-in: it answers as the plug-in
// does, by SendMessage to the active GameObject "BratavanSDK" on the next frame. It passes no login by itself.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

// Settings of the sign-in SDK stand-in. The account comes from sdk-account.json beside the program
// ({ "uid": "test", "password": "test123", "channel": "dev", "acctType": 1 }); tests may replace it.
public static class SignInSdk
{
    static bool s_loaded;
    static string s_uid, s_password, s_channel;
    static int s_acctType;
    // Only a test may set this: Pay then answers paid ("success"); otherwise it answers unpaid ("faild").
    public static bool PayAnswersPaid { get; set; }
    static string Clipboard = "";
    static string Uid { get { Load(); return s_uid; } }
    static string Password { get { Load(); return s_password; } }
    static string Channel { get { Load(); return s_channel; } }
    static int AcctType { get { Load(); return s_acctType; } }

    public static void SetAccount(string uid, string password, string channel, int acctType)
    {
        s_loaded = true; s_uid = uid; s_password = password; s_channel = channel; s_acctType = acctType;
    }

    static void Load()
    {
        if (s_loaded) return;
        s_loaded = true;
        s_uid = ""; s_password = ""; s_channel = ""; s_acctType = 0;
        string file = Path.Combine(AppContext.BaseDirectory, "sdk-account.json");
        try
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                var r = doc.RootElement;
                if (r.TryGetProperty("uid", out var u)) s_uid = u.GetString();
                if (r.TryGetProperty("password", out var p)) s_password = p.GetString();
                if (r.TryGetProperty("channel", out var c)) s_channel = c.GetString();
                if (r.TryGetProperty("acctType", out var a)) s_acctType = a.GetInt32();
            }
        }
        catch (Exception e) { Debug.LogWarning("SDK stand-in: cannot read " + file + ": " + e.Message); }
    }

    internal static void Reset() { s_loaded = false; PayAnswersPaid = false; Clipboard = ""; }

    static void Answer(string method, string arg)
    {
        Player.Post(() =>
        {
            var go = GameObject.Find("BratavanSDK");
            if (go == null) { Debug.LogWarning("SDK stand-in: no active BratavanSDK object for " + method); return; }
            go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
        });
    }

    internal static object Call(string name, object[] args)
    {
        Debug.Log("SDK stand-in: " + name + "(" + args.Length + " args)");
        switch (name)
        {
            case "Login":
            case "Switch":
                Answer("OnLoginResult", Uid + "#" + Password + "#" + Channel + "#" + AcctType);
                return null;
            case "Pay": Answer("OnPayResult", PayAnswersPaid ? "success" : "faild"); return null;
            case "getQuitGame": return false;
            case "getChannelInfo": return Channel;
            case "getLanguage": return "zh";
            case "_GetPackageName": return "com.bratavan.standin";
            case "_GetVersionName": return "1.0.0";
            case "CopyTextToClipboard": Clipboard = args.Length > 0 ? Convert.ToString(args[0]) : ""; return null;
            case "GetTextFromClipboard": return Clipboard;
            default: return null;
        }
    }
}

public class AndroidJavaObject : IDisposable
{
    internal readonly string m_className;
    internal bool m_isActivity;
    public AndroidJavaObject(string className, params object[] args) => m_className = className;
    internal static void ResetSdk() => SignInSdk.Reset();

    public void Call(string methodName, params object[] args) { if (m_isActivity) SignInSdk.Call(methodName, args ?? new object[0]); }
    public ReturnType Call<ReturnType>(string methodName, params object[] args)
    {
        object r = m_isActivity ? SignInSdk.Call(methodName, args ?? new object[0]) : null;
        return r is ReturnType t ? t : default(ReturnType);
    }
    public FieldType GetStatic<FieldType>(string fieldName)
    {
        if (m_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
            return (FieldType)(object)new AndroidJavaObject("android.app.Activity") { m_isActivity = true };
        return default(FieldType);
    }
    public void Dispose() { }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className) { }
}
