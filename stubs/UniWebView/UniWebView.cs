// Stand-in for the UniWebView plug-in: a web view that loads nothing. Every load reports itself
// complete on the next frame, as the plug-in's answer comes later (and shows the view when
// autoShowWhenLoadComplete); scripts evaluate to "".
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
    public delegate void ReceivedKeyCodeDelegate(UniWebView webView, int keyCode);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
    public event ReceivedKeyCodeDelegate OnReceivedKeyCode;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    public string url;
    public bool loadOnStart;
    public bool autoShowWhenLoadComplete;
    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

    readonly List<string> mHistory = new List<string>();

    public bool visible { get; private set; }

    void Start() { if (loadOnStart) Load(); }

    public void Load() { Load(url); }

    public void Load(string aUrl)
    {
        url = aUrl;
        mHistory.Add(aUrl);
        StartCoroutine(LoadComplete());
    }

    System.Collections.IEnumerator LoadComplete()
    {
        yield return null;
        if (OnLoadComplete != null) OnLoadComplete(this, true, null);
        if (autoShowWhenLoadComplete) Show();
    }

    public void Show() { visible = true; }
    public void Hide() { visible = false; }
    public void ShowToolBar(bool animate) { }
    public void HideToolBar(bool animate) { }

    // Nothing is loaded, so going back returns to the first page.
    public bool CanGoBack() { return mHistory.Count > 1; }
    public void GoBack() { if (mHistory.Count > 1) mHistory.RemoveRange(1, mHistory.Count - 1); }

    public void CleanCache() { }
    public void CleanCookie(string key) { }

    public void EvaluatingJavaScript(string javaScript)
    {
        if (OnEvalJavaScriptFinished != null) OnEvalJavaScriptFinished(this, "");
    }
}

public class UniWebViewEdgeInsets
{
    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) { }
}

// A message from the page; the game reads its path.
public struct UniWebViewMessage
{
    public string path;
}
