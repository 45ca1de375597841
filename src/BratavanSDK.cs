/*
 * Connects the Unity game to its Android host activity and adds a web view and two small helper
 * behaviours. BratavanSDK looks up the current UnityPlayer activity once and caches it. It
 * forwards login, payment, logging, sharing, clipboard and quit requests to that activity by
 * method name, and its public instance methods take the host's string results. Account name,
 * password, channel, the price table and the share target are static fields that all these calls
 * share. Init must run on Android before Share or SavePhoto, because both start coroutines on the
 * instance Init creates. WebViewService loads a URL into a hidden UniWebView and shows it only
 * after the load succeeds. AnimationIgronTime advances an Animation by real time instead of scaled
 * game time.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 平台SDK接入
/// </summary>
[Obfuscation(Exclude=true)]
public class BratavanSDK : MonoBehaviour
{
    /// <summary>
    /// Filled on the first read of plugin and reused for the rest of the run.
    /// </summary>
    static AndroidJavaObject mPlugin = null;

    /// <summary>
    /// An empty loginName means no account is held, so Login asks the SDK; failed logins, logout,
    /// switch, Back2Login and OnLoginFaildFromServer all reset it to empty.
    /// </summary>
    static string loginName = string.Empty;
    static string loginPassword = string.Empty;
    static string channel = string.Empty;
    static BratavanSDK mInstance = null;

    //标记是否手动点击过登陆按钮
    static bool isClickLogin = false;

    /// <summary>
    /// Overwritten by every Share call, so only the most recent caller receives OnShareSuccess.
    /// </summary>
    static DynScirptBehaviour mDsbShareNotify = null;

    /// <summary>
    /// Maps product id to a price string; OnGetLocalPrices rebuilds it each time it is called.
    /// </summary>
    static Dictionary<string, string> mLocalPrices =
        new Dictionary<string, string>();
    private static AndroidJavaObject plugin
    {
        get
        {
           // On other platforms this stays null, so the members below that call plugin work only
           // on Android.
           if(mPlugin == null && Application.platform == RuntimePlatform.Android)
           {
                using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    // Each later plugin.Call invokes a Java method of this activity by name, with
                    // arguments passed in the order given.
                    mPlugin = jc.GetStatic<AndroidJavaObject>("currentActivity");
                }
           }
           return mPlugin;
        }
    }

    void Start() {
        // Keeps the receiver object alive across scene loads so host callbacks still find it.
        DontDestroyOnLoad(this.gameObject);
    }

    public static void OnLoginFaildFromServer()
    {
        // 重置登陆账号
        loginName = string.Empty;
    }

    /// <summary>
    /// 试玩登陆.
    /// </summary>
    public static void _4N1d()
    {
        // Uses the credentials stored by OnLoginResult; if no login has succeeded yet, both
        // strings are empty.
        Main._8kry._OKh5.Login(
            0u, loginName, loginPassword, false, Main._8kry._0dnq, Main._8kry._0IoU,
            GameData._jZRl(1000000, 200000000)); 
    }

    protected IEnumerator WaitLoginPanelAndShowLoading()
    {
        Main._BJOj();
        // Polls twice a second; if the panel is never created, the coroutine waits until this
        // behaviour is destroyed.
        while (Main.panelSGLogin == null)
            yield return new WaitForSeconds(0.5f);
        Main.panelSGLogin.panelMainGo.SetActive(false);
        Main.panelSGLogin.downloadAndLoading.gameObject.SetActive(true);
        Main._jl3e();
    }

    public static void Logout(){
        loginName = string.Empty;
        // Clears the account first so the next Login goes to the SDK instead of straight to the
        // loading view.
        plugin.Call("Logout");
    }
    public static void Switch(){
        loginName = string.Empty;
        plugin.Call("Switch");
    }

    /**********************Base方法**********************/

    public static void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Creates the GameObject named "BratavanSDK" that carries this component; mInstance
            // stays null off Android.
            mInstance = new GameObject("BratavanSDK").
                AddComponent<BratavanSDK>();
            if (plugin != null)
                plugin.Call("Init");
            else
                Logger.LogInfo("Init faild or plugin==null");
        }
    }

    public static void Login()
    {
        // OnLoginResult ignores any result that arrives before this flag is set.
        isClickLogin = true;
        if (string.IsNullOrEmpty(loginName))
        {
            plugin.Call("Login");
        }
        else
        {
            // When an account is already held, the SDK is not called and only the panel switches
            // to the loading view.
            Main.panelSGLogin.panelMainGo.SetActive(false);
            Main.panelSGLogin.downloadAndLoading.gameObject.SetActive(true);


        }
    }

    public void _BJOj()
    {
        Main._BJOj();
    }

    public void OnLoginResult(string result)
    {
        Main._jl3e();
        // Main._jl3e still runs for ignored results, because it comes before this check.
        if (!isClickLogin) return;

        Logger.LogWarning("BratavanSDK:OnLoginResult:" + result);
        // Expects four '#'-separated fields; for example "u1#p1#c1# 7 " gives loginName "c1_u1",
        // loginPassword "p1", channel "c1", and Main._8kry._0dnq 7 once Trim removes the spaces. A
        // non-integer fourth field makes int.Parse throw FormatException.
        string[] array = result.Split('#');
        if (array.Length == 4)
        {
            loginName = array[2] + "_" + array[0];
            loginPassword = array[1];
            channel = array[2];
            Main._8kry._0dnq = int.Parse(array[3].Trim());
            UserSystem.mUid = loginName;
            

            // Relies on mUid having just been set to loginName.
            UserSystem.LoadLoginedAccountLvAndHeadicon(UserSystem.mUid);

            // If the login panel already exists, it switches to loading at once; otherwise
            // Main._oNor runs and the coroutine waits for the panel.
            if(Main.panelSGLogin != null)
            {
                Main.panelSGLogin.panelMainGo.SetActive(false);
                Main.panelSGLogin.downloadAndLoading.gameObject.SetActive(true);                   
            }
            else
            {
                Main._oNor();
                StartCoroutine(WaitLoginPanelAndShowLoading());
            }
        }
        else
        {
            // Both branches do the same work: show MSG_LOGIN_FAILD, clear the account, and call
            // Main._oNor when no login panel exists.
            if (result.CompareTo("cancel") != 0)
            {
                Main._IRna("MSG_LOGIN_FAILD");
                loginName = string.Empty;
                if (Main.panelSGLogin == null)
                {
                    Main._oNor();
                }
            }
            else
            {
                Main._IRna("MSG_LOGIN_FAILD");
                loginName = string.Empty; 
                if (Main.panelSGLogin == null)
                {
                    Main._oNor();
                }
            }
        }
    }
    public void OnPayResult(string result)
    {
        Main._jl3e();
        // Matches the exact strings "success", "cancel" and "faild"; any other result falls to the
        // last branch, which sends the same command as success.
        if (result.CompareTo("success") == 0)
        {
            Main._IRna("MSG_PAY_SUCCESS");
            // Sends the text {"func":88888,"money":N}, where N is what GameData._jZRl(1, 10000)
            // returns.
            Main._8kry._AzBj.SendComman(
                "{\"func\":88888,\"money\":"
                + GameData._jZRl(1, 10000) + "}");
        }
        else if (result.CompareTo("cancel") == 0)
        { 
            Main._IRna("MSG_PAY_CANCEL");
        }
        else if (result.CompareTo("faild") == 0)
        {
            // A "faild" result shows its message only while no login panel exists.
            if (Main.panelSGLogin == null)
            { 
                Main._IRna("MSG_PAY_FAILD");
            }
        }
        else
        {
            Main._8kry._AzBj.SendComman(
                "{\"func\":88888,\"money\":"
                + GameData._jZRl(1, 10000) + "}");
        }
    }
    
    /// <summary>
    /// Sends the same command as a successful OnPayResult, but without needing a result string.
    /// </summary>
    public void OnNotifyPaySuccess()
    {
        Main._8kry._AzBj.SendComman(
            "{\"func\":88888,\"money\":"
            + GameData._jZRl(1, 10000) + "}");
    }

    //通知弹窗提示
    public void OnShowTips(string result)
    {
        Main._IRna(result);
    }

    public void OnInitResult(string result)
    {
        Logger.LogInfo("BratavanSDK:OnInitResult:" + result);
    }

    //登出时返回登登陆界面
    public void Back2Login()
    {
        loginName = string.Empty;
        // Main._oNor runs only when the login panel does not exist yet.
        if(Main.panelSGLogin == null)
        {
            Main._oNor();
        }
    }

    // 退出游戏
    public void OnQuitGame()
    {
        // GameObject.Find returns only active objects, so a root that is already hidden is
        // skipped.
        GameObject objMenu = GameObject.Find("MainMenuRoot");
        if(objMenu !=null){
            objMenu.SetActive(false);
        }
        GameObject loginUIRoot = GameObject.Find("LoginUIRoot");
        if(loginUIRoot !=null){
            loginUIRoot.SetActive(false);
        }
        // WaitForSeconds in QuitGameIn3s counts scaled time, so with timeScale at 0 the wait would
        // never end.
        Time.timeScale = 1;//如果有加速暂停，退出时就不在进行那边逻辑了
        // Sends the "gameexit" log while account data is still loaded.
        LogAccount("gameexit");//退出Log
        StartCoroutine (QuitGameIn3s(0.01f));
    }

    /// <summary>
    /// Processes the quit game in unity.
    /// for SDK, just alert and WAIT UNTIL CLOSED
    /// </summary>
    public void ProcessQuitGameInUnity()
    {
        //  在SDK版，就跳出警告，并静止不动直到退出对话框被SDK回调
        Main._W_TH(Main._8kry._mIjp("MSG_WARNING_LEAVE_GAME"),
           new MessageBox2.OnConfirm(Main.instance.QuitGame));
        Main.messageBoxGo.transform.localPosition = 
            new Vector3(0, 0, -100000);
    }

    protected IEnumerator QuitGameIn3s(float time)
    {
        yield return new WaitForSeconds(time);

        // Kill follows Quit so the process ends at once rather than waiting for Unity's own
        // shutdown.
        Application.Quit();
        //system.diagnostics.process强制杀死进程
        Process.GetCurrentProcess().Kill();
      
    }

    public void _jl3e()
    {
        Main._jl3e();
    }

    public static bool QuitGame(){
        // True means the host handles quitting and has been told to quit; false leaves the quit to
        // the caller.
        if(plugin.Call<bool>("getQuitGame")){
            plugin.Call("QuitGame");
            return true;
        }
        return false;
    }
    public static string getChannelInfo(){
        return plugin.Call<string>("getChannelInfo");
    }
    public static string getLanguage(){
        return plugin.Call<string>("getLanguage");
    }
    public static void Pay(string product_id,string product_name,int price){
        // Without the "Account" data object, Pay logs and returns before Main._BJOj runs or the
        // SDK is called.
        NetDataObject a = Main._8kry._401g("Account", null) as NetDataObject;
        if (a == null)
        {
            Logger.LogWarning("Pay null");
            return;
        }

        Main._BJOj();
        // The host method must accept product id, name, price, Main._8kry._0IoU and the UID (0
        // when missing), in that order.
        plugin.Call("Pay",product_id,product_name, price,Main._8kry._0IoU,a._KQ0G("UID", 0));
    }

    private static int DateTimeToTimestamp(DateTime time)
    {
        // The Unix epoch converted to local time, so subtracting it from a local time gives
        // seconds since the epoch. In a zone eight hours ahead of UTC, begin is eight hours past
        // the epoch, and a local time 100 seconds after begin yields 100.
        DateTime begin = System.TimeZone.CurrentTimeZone.ToLocalTime(
            new System.DateTime(1970,1,1));
        // Convert.ToInt32 rounds to the nearest second and throws OverflowException outside the
        // int range.
        return Convert.ToInt32((time - begin).TotalSeconds);
    }

    public static void LogAccount(string logType)
    {
        NetDataObject userAccount = Main._8kry._401g("Account", null) as NetDataObject;
        if (userAccount == null)
        {
            Logger.LogWarning("LogAccount null");
            return;
        }
        // Each numeric field below comes from _KQ0G with 0 as the fallback when the key is absent.
        int time//（账号创建时间）
            = DateTimeToTimestamp(userAccount._nyb6("createTime"));
        int roleid  = userAccount._KQ0G("UID", 0);//（角色ID）
        string rolename //（角色名称 如果没有用帐号名代替）
            = userAccount._nRWe("nickName", string.Empty);
        int level //（角色等级）
            = userAccount._KQ0G("LV", 0);
        int servid //（服务器Id）
            = Main._8kry._0IoU;
        string servname //（服务器区服名称）
            = Main.ServerName;
        int viplevel //（VIP等级如果没有0代替）
            = userAccount._KQ0G("vip", 0);       
        int gold //（游戏币）
            = userAccount._KQ0G("money", 0);
        // Counts both kinds together; for example gmoney 50 and gmoneyFree 20 give 70.
        int diamond //（充值币）
            = userAccount._KQ0G("gmoney", 0) + userAccount._KQ0G("gmoneyFree", 0);
        NetDataObject allyUser
           = Main._8kry._401g("Ally", null) as NetDataObject;
        // With no "Ally" object, the localized MSG_CHAT_GONGHUI_WU text stands in for the guild
        // name.
        string gongHui 
            = allyUser != null ?
            allyUser._nRWe("Name", string.Empty)
            : Main._8kry._mIjp("MSG_CHAT_GONGHUI_WU");
         //（公会名称如果没有用“无”代替）

        plugin.Call("LogAccount", 
            roleid, rolename, level, servid, servname,
            viplevel, gold, diamond, gongHui, time, logType);
    }

    public static void Share(string sceneType,string msgType,string msg,Rect rect,
                             DynScirptBehaviour dsbNotify,int qualityJPG = 90)
    {
        mDsbShareNotify = dsbNotify;

        // Runs on mInstance, so Init must already have run on Android.
        mInstance.StartCoroutine(
            mInstance.CorShare(sceneType, msgType, msg, rect, qualityJPG));
    }

    private string _TakePhoto(Rect rect, int qualityJPG)
    {
        int w = (int)rect.width;
        int h = (int)rect.height;

        // Both factors scale a 640-pixel reference height to the screen height. On a 1280x720
        // screen, both are 1.125, so a 600x400 rect becomes 675x450, and fAjustX is 640 - 337.5 =
        // 302.5.
        float realW = Screen.height / 640.0f;
        float realH = Screen.height / 640.0f;

        int toShareW = (int)(realW * w);
        int toShareH = (int)(realH * h);

        // The capture width is clamped to the screen width when the scaled width would exceed it.
        if (w * realW > Screen.width)
        {
            toShareW = Screen.width;
        }

        // Centres the capture horizontally; a capture wider than the screen starts at x 0.
        float fAjustX = Screen.width / 2.0f - w / 2.0f * realW;

        if (fAjustX < 0)
        {
            fAjustX = 0;
        }

        // ReadPixels measures screen coordinates from the bottom-left corner, so rect.y is scaled
        // and used as that offset.
        float fAjustY = rect.y * realH;

        if (fAjustY < 0)
        {
            fAjustY = 0;
        }

        // The file name includes the current local time to the second.
        string picName = "ScreenShot" + DateTime.Now.ToString("yyyyMMddhhmmss") + ".jpg";
        string path = DiversePlatformPath.GetLocalDataPath() + picName;
        Texture2D mTexture = new Texture2D(
            toShareW, toShareH, TextureFormat.RGB24, false);

        // ReadPixels needs the frame to be fully rendered, which is why both callers yield
        // WaitForEndOfFrame first.
        mTexture.ReadPixels(new Rect(fAjustX, fAjustY,
            toShareW, toShareH), 0, 0, false);
        mTexture.Apply();
        byte[] bytes = mTexture.EncodeToJPG(qualityJPG);
        // The texture is destroyed once encoded; only the JPG bytes are kept and written.
        Destroy(mTexture);
        File.WriteAllBytes(path, bytes);

        return path;
    }

    public IEnumerator CorShare(string sceneType, string msgType
                                , string msg,Rect rect,int qualityJPG)
    {
        yield return new WaitForEndOfFrame();

        // Only "img" triggers a capture, and msg is replaced by the saved file path; other types
        // pass msg through unchanged.
        if (msgType.CompareTo("img") == 0)
        {
            msg = _TakePhoto(rect, qualityJPG);
        }

        // Waits one more frame before handing the result to the host.
        yield return null;
        plugin.Call("Share"
            , sceneType//"0"
            , msgType//"img/text"
            , msg
            );
    }

    public static void SavePhoto(Rect rect, int qualityJPG = 90)
    {
        // Like Share, this depends on mInstance, which Init creates.
        mInstance.StartCoroutine(mInstance.CorSavePhoto(rect, qualityJPG));
    }

    public IEnumerator CorSavePhoto(Rect rect, int qualityJPG)
    {
        yield return new WaitForEndOfFrame();
        string picPath = 
            _TakePhoto(rect, qualityJPG);

        yield return null;
        plugin.Call("SavePhoto", picPath);
    }

    public void OnShareSuccess(string result)
    {
        Logger.LogWarning("OnShareSuccess");
        if (mDsbShareNotify != null)
        {
            mDsbShareNotify._2HR6("OnShareSuccess");
        }
    }

    public static void Invite(string param1, string param2, string param3)
    {
        plugin.Call("Invite", param1, param2, param3);
    }

    public void OnGetLocalPrices(string prices)
    {
        // Clearing first means the table reflects only the latest price string.
        mLocalPrices.Clear();

        Logger.LogWarning("BratavanSDK:OnGetLocalPrices:" + prices);

        // Entries are separated by '_' and each entry is "id#price"; "p1#0.99_p2#1.99" maps p1 to
        // "0.99" and p2 to "1.99". Entries that do not split into exactly two parts are skipped,
        // and a repeated id keeps its first price.
        string[] array = prices.Split('_');
        foreach (string pricesI in array)
        {
            string[] kv = pricesI.Split('#');
            if (kv.Length == 2)
            {
                if (!mLocalPrices.ContainsKey(kv[0]))
                {
                    mLocalPrices.Add(kv[0], kv[1]);
                }
            }
        }
    }

    public static string GetLocalPriceByProductId(string productId)
    {
        if (mLocalPrices.ContainsKey(productId))
        {
            return mLocalPrices[productId];
        }

        // Unknown ids, and every id before any prices arrive, return an empty string.
        return string.Empty;
    }

    public static string GetPackageName()
    {
        return plugin.Call<string>("_GetPackageName");
    }

    public static string GetVersionName()
    {
        return plugin.Call<string>("_GetVersionName");
    }

    public static void CopyToClip(string txt)
    {
        plugin.Call("CopyTextToClipboard", txt);
    }

    public static string GetFromClip()
    {
        return plugin.Call<string>("GetTextFromClipboard");
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            // Called every time focus returns, not only the first time.
            plugin.Call("HideNavigation");
        }
    }
}

public class WebViewService : MonoBehaviour
{
    /// <summary>
    /// Either found on this GameObject or added by CreateWebView; DestroyWebView sets it to null.
    /// </summary>
    private UniWebView mWebView;
    /// <summary>
    /// True from Open until the first successful load or Close; while true, Open ignores the same
    /// URL.
    /// </summary>
    private bool mIsOpenWebView = false;
    /// <summary>
    /// Mirrors the last state set through SetVisible, which skips calls that match it.
    /// </summary>
    private bool mIsWebViewVisible = false;
    /// <summary>
    /// Set only when a pause hid a visible view, so resume shows just that case.
    /// </summary>
    private bool mIsBackground = false;
    private string mUrl = string.Empty;
    public void Open(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        // A different URL reloads even if a load is still pending.
        if (mIsOpenWebView && mUrl == url)
        {
            return;
        }

        DebugLog("Open Start, Url: " + url);
        mIsOpenWebView = true;
        mUrl = url;

        // The view stays hidden until OnLoadComplete reports success.
        CreateWebView();
        mWebView.Load(url);
    }

    public void Close()
    {
        if (null == mWebView)
        {
            return;
        }

        mIsOpenWebView = false;
        mUrl = string.Empty;

        // Steps back through the history until no earlier page remains.
        while (mWebView.CanGoBack())
        {
            mWebView.GoBack();
        }

        // Hidden, not destroyed; the component stays and is reused by the next Open.
        SetVisible(false);
        mWebView.CleanCache();
        mWebView.CleanCookie(null);
    }

    public void SendCommondToJs(string cmd, Dictionary<string, string> param)
    {
        if (string.IsNullOrEmpty(cmd))
        {
            return;
        }

        if (null == mWebView)
        {
            return;
        }

        string cmdParam = CmdFormat(cmd, param);
        DebugLog("CmdParam:" + cmdParam);
        mWebView.EvaluatingJavaScript(cmdParam);
    }

    private static string EscapeJs(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        // Backslashes are doubled before quotes are escaped, so a"b\c becomes a\"b\\c without the
        // added backslashes being doubled again.
        return text.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }

    private string CmdFormat(string cmd, Dictionary<string, string> param)
    {
        string cmdData = "{";
        // param must not be null, because reading its Keys would throw.
        List<string> strKeys = param.Keys.ToList<string>();
        for (int i = 0; i < strKeys.Count; i++)
        {
            string key = strKeys[i];
            string value = param[key];
            // "param1" : "Unity",
            string item = "\"" + EscapeJs(key) + "\"" + ":"
            + "\"" + EscapeJs(value) + "\"" + ",";
            // Every pair ends with a comma, including the last; JavaScript object literals accept
            // a trailing comma.
            cmdData += item;
        }

        cmdData += "}";

        // OnReceivedMessageFromUnity("PayEnd", {"param1" : "Unity", "param2" : "46"})
        return "OnReceivedMessageFromUnity(\"" + EscapeJs(cmd) + "\"," + cmdData + ")";
    }

    private void CreateWebView()
    {
        // Reuses a UniWebView already on this GameObject; handlers, flags and insets are set only
        // when the component is added here.
        mWebView = this.gameObject.GetComponent<UniWebView>();
        
        if (null == mWebView)
        {
            mWebView = this.gameObject.AddComponent<UniWebView>();
            mWebView.loadOnStart = false;
            mWebView.autoShowWhenLoadComplete = false;
            mWebView.OnLoadComplete += OnLoadComplete;
            mWebView.OnReceivedMessage += OnReceivedMessage;
            mWebView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
            mWebView.OnReceivedKeyCode += OnReceivedKeyCode;
            mWebView.OnWebViewShouldClose += OnWebViewShouldClose;


            // Scales a 27-pixel top margin from a 640-pixel reference height; at 720 pixels,
            // 27*720/640 gives 30 after integer division.
            mWebView.insets = new UniWebViewEdgeInsets(
                27 * Screen.height / 640, 0, 0, 0);
        }

        SetVisible(false);
        DebugLog("CreateWebView");
    }

    private void DestroyWebView()
    {
        mWebView = this.gameObject.GetComponent<UniWebView>();
        if (null != mWebView)
        {
            // Handlers are removed before the component is destroyed, so no callback reaches this
            // service afterwards.
            mWebView.OnLoadComplete -= OnLoadComplete;
            mWebView.OnReceivedMessage -= OnReceivedMessage;
            mWebView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
            mWebView.OnReceivedKeyCode -= OnReceivedKeyCode;
            mWebView.OnWebViewShouldClose -= OnWebViewShouldClose;


            SetVisible(false);
            mWebView.CleanCache();
            UnityEngine.Object.Destroy(mWebView);
            mWebView = null;
        }

        DebugLog("DestroyWebView");
    }

    private void SetVisible(bool visible)
    {
        // mWebView must be non-null whenever the visibility actually changes.
        if (mIsWebViewVisible == visible)
        {
            return;
        }
        DebugLog("SetVisible:" + visible);
        mIsWebViewVisible = visible;

        if (visible)
        {
            mWebView.Show();
        }
        else
        {
            mWebView.Hide();
        }
    }

    private void SetToolBarVisible(bool visible, bool animate = false)
    {

        if (null == mWebView)
        {
            return;
        }

        if (visible)
        {
            mWebView.ShowToolBar(animate);
        }
        else
        {
            mWebView.HideToolBar(animate);
        }
    }

    bool OnWebViewShouldClose(UniWebView webView)
    {
        DebugLog("##############################OnWebViewShouldClose");

        // Returning true lets the view close.
        return true;
    }


    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        DebugLog("OnLoadComplete, success:" + success + ",errorMessage:" + errorMessage);
        if (success)
        {
            // Only the first successful load after Open shows the view; later loads do not change
            // visibility.
            if (mIsOpenWebView)
            {
                DebugLog("OnLoadComplete success , SetVisible true");
                mIsOpenWebView = false;
                SetVisible(true);
            }
        }
        else
        {
            // Something wrong in the loading process. Just tell user the error message in console.
            DebugLog("Something wrong in webview loading: " + errorMessage);
        }
    }
    private void OnEvalJavaScriptFinished(UniWebView webView, string result)
    {
        UnityEngine.Debug.Log("OnEvalJavaScriptFinished：" + result);
    }

    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        DebugLog(
            "OnReceivedMessage Cmd:" + message.path);
    }

    void OnReceivedKeyCode(UniWebView webview, int keyCode)
    {
        DebugLog("OnReceivedKeyCode:" + keyCode);
        // Android key code 4 is the back key; back closes and hides the page instead of
        // navigating.
        if (keyCode == 4) // 4 is backkey
        {
            DebugLog("OnReceivedKeyCode________________Close");
            Close();
        }
    }


    /// <summary>
    /// We better use a unified path for the log. It will be helpful to debug.
    /// </summary>
    public void DebugLog(string str)
    {
        UnityEngine.Debug.Log("UniWebView #WebViewService#" + str);
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // mIsWebViewVisible is left unchanged, so after the pause the view is still counted as
            // visible.
            if(mIsWebViewVisible)
            {
                mWebView.Hide();
                mIsBackground = true;
            }
        }
        else
        {
            // Shows the view again only when the pause itself hid it.
            if(mIsBackground)
                mWebView.Show();
            mIsBackground = false;
        }
    }

    void OnClickClose()
    {
        Logger.LogWarning("OnClickClose");
        DestroyWebView();
        // The GameObject is destroyed 0.1 seconds after the web view component.
        UnityEngine.Object.Destroy(this.gameObject,0.1f);
    }

    void Start()
    {
        // Open also calls CreateWebView, which finds this component instead of adding another.
        CreateWebView();
    }

    public static void OpenURL(string strUrl)
    {
        Logger.LogInfo("OpenURL : " + strUrl);
        // The prefab goes under LoginUIRoot at z -5500, or else under MainMenuRoot at z -3500; if
        // neither exists, it stays at its world position (0, 0, -5).
        GameObject webViewGo = Resources.Load("Static/Prefab/PanelWebView") as GameObject;

        if (webViewGo != null)
        {
            webViewGo = UnityEngine.Object.Instantiate(webViewGo,
                new Vector3(0, 0, -5), Quaternion.identity) as GameObject;
            if(webViewGo != null)
            {
                GameObject mianUIRoot = GameObject.Find("LoginUIRoot");
                if (mianUIRoot != null)
                {
                    webViewGo.transform.parent = mianUIRoot.transform;
                    webViewGo.transform.localScale = new Vector3(1, 1, 1);
                    webViewGo.transform.localPosition = new Vector3(0, 0, -5500);
                }
                else
                {
                    GameObject mainMenuRoot = GameObject.Find("MainMenuRoot");

                    if (mainMenuRoot != null)
                    {
                        webViewGo.transform.parent = mainMenuRoot.transform;
                        webViewGo.transform.localScale = new Vector3(1, 1, 1);
                        webViewGo.transform.localPosition = new Vector3(0, 0, -3500);
                    }
                }

                WebViewService wvs =  webViewGo.GetComponent<WebViewService>();
                if (wvs != null)
                    wvs.Open(strUrl);
                else
                {
                    Logger.LogError("OpenURL : wvs null");
                }
            }else{
                Logger.LogError("OpenURL : instantiate faild");
            }
        }
        else
        {
            Logger.LogError("OpenURL : not exist Static/Prefab/PanelWebView");
        }
    }

}
/// <summary>
/// 动画走过的时间计算器
/// </summary>
public class AnimationIgronTime : MonoBehaviour
{
    /// <summary>
    /// If this is empty, the first clip found on the Animation is used.
    /// </summary>
    public string clipName = string.Empty;

    void Start()
    {
        Animation animation = this.gameObject.GetComponent<Animation>();
        if (animation != null && animation.GetClipCount() > 0)
        {
            string[] clipNames = new string[animation.GetClipCount()];
            int i = 0;
            foreach (AnimationState state in animation)
            {
                clipNames[i++] = state.name;
            }

            if (string.IsNullOrEmpty(clipName) && clipNames.Length > 0)
            {
                clipName = clipNames[0];
            }
            // Passing false always takes the real-time path below.
            StartCoroutine(PlayIgronAnimation(animation, clipName, false));
        }
        else
        {
            Logger.LogWarning(this.gameObject.name + " not has Animation");
        }
    }

    protected IEnumerator PlayIgronAnimation(Animation anim, string clipName, 
        bool playNormally)
    {

        if (playNormally)
        {
            anim.Play(clipName);
            yield break;
        }
        // Indexing by a clip name that does not exist returns null.
        AnimationState animState = anim[clipName];
        bool isPlaying = true;//动漫层的判断式
        float stopTime = 0;//再次开始时间
        float lastFrameTime = 0;//最近播放的时间
        float deltaTime = 0;//这一桢所过去的时间（主动控制）
        float playTime = 0;//播放走过的时间

        // Starts the clip; from then on the pose is set by hand each frame.
        animation.Play(clipName);//主动播放
        lastFrameTime = Time.realtimeSinceStartup;

        while (isPlaying)//动画依然在播放
        {
            // realtimeSinceStartup ignores Time.timeScale, so the animation still advances while
            // the game is paused with timeScale 0.
            stopTime = Time.realtimeSinceStartup;
            deltaTime = stopTime - lastFrameTime;
            lastFrameTime = stopTime;

            playTime += deltaTime;//强制叠加走过的时间
            // Sets the position directly; with a 2-second clip and 0.5 seconds elapsed,
            // normalizedTime is 0.25, and Sample applies that pose.
            animState.normalizedTime = playTime / animState.length;
            anim.Sample();//播放设置now点的动画


            if (playTime >= animState.length)
            {

                // A looping clip restarts at 0 and drops any overshoot; every other wrap mode
                // stops once the clip length is reached.
                if (animState.wrapMode == WrapMode.Loop)
                {
                    playTime = 0.0f; //这里是按循环设置的
                }
                else
                    isPlaying = false;


            }
            // Advances one step per rendered frame.
            yield return new WaitForEndOfFrame();


        }
        yield return null;
    }
}

public class ChangeMap : MonoBehaviour
{
    public bool isCorChangeMap = false;

    [Obfuscation(Exclude = true)]
    void OnClick()
    {
    }
}
