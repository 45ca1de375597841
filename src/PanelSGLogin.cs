/*
 * Drives the login screen. On the first Start of the process it loads a splash image from
 * streaming assets and starts its alpha tweens; later it hides that image and shows the main panel
 * and notice while music plays. Setting selectServer saves the choice to PlayerPrefs, fills the
 * server labels and sets the connection address and port. Enter and switch-account clicks record
 * which path was taken, may check server state, and then DoSwitch does one of three things: it
 * asks for a reinstall, asks to confirm a large download of uncached bundles from abContents, or
 * hands off to SDK login or switch.
 */
using UnityEngine;

using System.Collections;
using System.Reflection;
using System.Collections.Generic;

public partial class PanelSGLogin : MonoBehaviour
{
    [ObfuscationAttribute(Exclude = true)]
    public PanelConfrimUpdate confrimUpdate;
    [ObfuscationAttribute(Exclude = true)]
    public PanelUser user;
    [ObfuscationAttribute(Exclude = true)]
    public GameObject goFirst;
    [ObfuscationAttribute(Exclude = true)]
    public GameObject noticeGo;
    [ObfuscationAttribute(Exclude = true)]
    public UILabel notice;
    [ObfuscationAttribute(Exclude = true)]
    public UILabel verNew;
    [ObfuscationAttribute(Exclude = true)]
    public PanelDownloadAndLoading downloadAndLoading;
    [ObfuscationAttribute(Exclude = true)]
    public GameObject panelMainGo;

    [ObfuscationAttribute(Exclude = true)]
    public UILabel selectServerName;
    [ObfuscationAttribute(Exclude = true)]
    public UILabel selectServerPrefixName;
    [ObfuscationAttribute(Exclude = true)]
    public UILabel selectServerState;
    [ObfuscationAttribute(Exclude = true)]
    public UISprite selectServerStateIcon;
    [ObfuscationAttribute(Exclude = true)]
    public UITexture texFirst;

    [ObfuscationAttribute(Exclude = true)]
    public GameObject goServerListClose;
    [ObfuscationAttribute(Exclude = true)]
    public GameObject goNoticeClose;

    /// <summary>
    /// Backing field for selectServer; null means no server is chosen.
    /// </summary>
    private ServerList _selectedServer = null;
    [ObfuscationAttribute(Exclude = true)]
    public ServerList selectServer
    {
        set
        {
            // Assigning the same server again does nothing, so the labels are not rewritten and
            // the port is not picked again.
            if (_selectedServer != value)
            {
                _selectedServer = value;
                if (_selectedServer != null)
                {
                    // Name and id are written to PlayerPrefs and saved at once, so the last choice
                    // survives a restart.
                    Main.ServerName	= _selectedServer._DawR;
                    PlayerPrefs.SetString ("sgLastLoginServer", Main.ServerName);
                    Main.ServerId = _selectedServer.id;
                    PlayerPrefs.SetInt ("sgLastLoginServerId", Main.ServerId);
                    Main._8kry._asYv("ServerID", _selectedServer.id);
                    PlayerPrefs.SetInt ("sgLoginServerId", _selectedServer.id);
                    PlayerPrefs.Save ();

                    selectServerName.text = _selectedServer._DawR;
                    selectServerPrefixName.text = _selectedServer.id + Main._8kry._mIjp("MSG_LOGIN_SERVER_AREA");
                    selectServerState.text = Main._8kry._mIjp("MSG_LOGIN_SERVER_STATE" + _selectedServer.state);
                    selectServerStateIcon.spriteName = "stateLight" + _selectedServer.state;
                    Main._8kry.serverIP = _selectedServer.IP;
                    Main._8kry._0IoU = _selectedServer.id;

                    // Random.Range with ints excludes its upper bound, so with 3 ports the index
                    // is 0 to 2. With an empty ports array the previous serverPort is kept.
                    if(_selectedServer.ports.Length > 0)
                    {
                        Main._8kry.serverPort = _selectedServer.ports[Random.Range(0,_selectedServer.ports.Length)];
                    }
                }
                else
                {
                    // With no server the labels are cleared and the address falls back to loopback
                    // on port 9000.
                    selectServerName.text = string.Empty;
                    selectServerPrefixName.text = string.Empty;
                    selectServerState.text = string.Empty;
                    Main._8kry.serverIP = "127.0.0.1";
                    Main._8kry.serverPort = 9000;
                }
            }
        }
        get
        {
            return _selectedServer;
        }
    }

    void Awake()
    {
        // Registering here lets PanelSelectLanguage reach this panel, so this must run before
        // NewInstance is called.
        Main.panelSGLogin = this;

        RenderTextureRoot.Reset();// 处理进入当前场景拿到的Camera为null
    }

    void Start()
    {
        NGUITools.SetActive(gameObject, true);
        // Set when coming back from the game; the panels are shown through ChangeAccountAnimotion
        // instead of waiting for the splash.
        if (Main.isClickBackToLogin)
        {
            StartCoroutine("ChangeAccountAnimotion");
        }
        
        // The flag is static, so it outlives scene reloads. The splash loads only on the first
        // Start of the process, and later visits just hide goFirst.
        if (!_isFirstAssetBundleLoaded)
        {
            _isFirstAssetBundleLoaded = true;
            
            StartCoroutine("reloadAssetBundleStart");
        }
        else
        {
            if (goFirst.activeSelf)
            {
                goFirst.SetActive(false);
            }
        }
    }

    public void ReloadTextureAfterLoadedFirstAB()
    {
    }

    protected IEnumerator reloadAssetBundleStart()
    {
        WWW www = new WWW(DiversePlatformPath.GetStreamingAssetsPath() + "Splash/loading_logo2.jpg");
        yield return www;
        // On failure only a log entry is written; texFirst stays hidden and no tween is enabled.
        if (!string.IsNullOrEmpty(www.error))
        {
            Logger.LogInfo("Load" + DiversePlatformPath.GetStreamingAssetsPath() + "Splash/loading_logo2.jpg faild due to" + www.error);
        }
        else
        {
            // 显示第二张淡入过渡图片
                texFirst.material = new Material(Shader.Find("Unlit/Transparent Colored"));
                texFirst.material.mainTexture = ResourceManager.LoadTextureFormBytes(www.bytes);
                texFirst.gameObject.SetActive(true);
            
            // Every TweenAlpha on the texture's parent is enabled so they all play together.
            TweenAlpha[] tweensFirst = texFirst.transform.parent.gameObject.GetComponents<TweenAlpha>();
            foreach (TweenAlpha tweenAlpha in tweensFirst)
            {
                tweenAlpha.enabled = true;
            }
        }
    }

    [ObfuscationAttribute(Exclude = true)]
    private void OnPanelFirstDone()
    {
        // A new HidePopup is added on each call; it hides goFirst using tween group 1 before the
        // start animation runs.
        HidePopup hidePopup = goFirst.AddComponent<HidePopup>();
        hidePopup.mainPanel = goFirst;
        hidePopup.tweenGroup = 1;
        hidePopup.hide();

        StartCoroutine("PlayStartAnimotion");
    }

    [ObfuscationAttribute(Exclude = true)]
    IEnumerator PlayStartAnimotion()
    {
        Main._S5zZ("St_kaiju");
        yield return new WaitForSeconds(0.05f);
        panelMainGo.SetActive(true);
        noticeGo.SetActive(true);

        Main.musicSource.Play();
    }

    [ObfuscationAttribute(Exclude = true)]
    protected IEnumerator ChangeAccountAnimotion()
    {
        Main._S5zZ("St_kaiju");
        yield return new WaitForSeconds(0.05f);
        panelMainGo.SetActive(true);
        noticeGo.SetActive(true);
        // Unlike PlayStartAnimotion, this also clears user.isInit when returning to login.
        user.GetComponent<PanelUser>().isInit = false;

        Main.musicSource.Play();
    }

    [ObfuscationAttribute(Exclude = true)]
    private void OnClickSwitchAccount()
    {
        // OnRemindDownloadConfrimOK reads this flag later to choose SDK Switch over Login.
        _bIsSwitchAccount = true;

        // With no server state URL configured, the check is skipped and DoSwitch runs directly.
        if (string.IsNullOrEmpty(Main._8kry.serverStateURL))
        {
            DoSwitch();
        }
        else
        {
            StartCoroutine(CorCheckServerState());
        }
    }

    void DoSwitch()
    {
        // Queued network sends are dropped and the switching flags are reset before any prompt is
        // shown.
        Dradenia.Network.TcpManager.ClearSendQueue();
        
        Main.isClickBackToLogin = false;

        Main._isSwiching = false;

        // A positive needUpdate value blocks login. The message box offers the installer or quits,
        // and it is moved to z -200.
        if (Main._8kry._KQ0G("needUpdate", 0) > 0)
        {
            Logger.LogInfo("version not match,need download and reinstall");
            Main._W_TH(Main._8kry._mIjp("MSG_TIPS"), Main._8kry._mIjp("MSG_LOGIN_UPDATE_CONFRIM_CONTENT"),
                Main._8kry._mIjp("MSG_LOGIN_UPDATE_CONFRIM_OK"), Main._8kry._mIjp("MSG_LOGIN_UPDATE_CONFRIM_CANCEL"),
                OnDownloadConfrimOK, OnDownloadConfrimCancel);
            Main.messageBoxGo.transform.localPosition = new Vector3(0, 0, -200);
            return;
        }
        else
        {
            // The total counts bytes of bundles that are not cached or preloaded.
            int assetTotalSize = 0; // B
            foreach (List<AssetContent> contents in abContents.Values)
            {
                foreach (AssetContent assetContent in contents)
                {
                    if (!assetContent.isVersioned)
                    {
                        assetTotalSize += assetContent.size;
                    }
                }
            }

            // The total is compared in whole megabytes by integer division. For example, 3,500,000
            // bytes gives 3, so a threshold of 3 prompts and 4 goes straight on; confrimUpdate
            // then gets the fractional 3.34. With the default threshold of 0, any nonzero total
            // prompts.
            if (assetTotalSize > 0 && (assetTotalSize / (1024 * 1024)) >= Main._8kry._KQ0G("needRemindDownloadSize", 0))
            {
                confrimUpdate.Init(assetTotalSize / (1024 * 1024.0f));
                return;
            }
            else
            {
                OnRemindDownloadConfrimOK();
            }
        }
    }

    [ObfuscationAttribute(Exclude = true)]
    private void OnClickEnterGame()
    {
        _bIsSwitchAccount = false;

        if (string.IsNullOrEmpty(Main._8kry.serverStateURL))
        {
            DoSwitch();
        }
        else
        {
            StartCoroutine(CorCheckServerState());
        }
    }

    [ObfuscationAttribute(Exclude = true)]
    public void OnRemindDownloadConfrimOK()
    {
        // Music stops before the SDK takes over.
        Main.musicSource.Stop();
        if (_bIsSwitchAccount)
        {
            BratavanSDK.Switch();
        }
        else
        {
            BratavanSDK.Login();
        }
    }

    [ObfuscationAttribute(Exclude = true)]
    private void OnDownloadConfrimOK()
    {
        Logger.LogInfo("OnDownloadConfrimOK");
        // Both buttons end in QuitGame. OK first opens the LatestInstaller URL, which falls back
        // to an empty string.
        Application.OpenURL(Main._8kry._nRWe("LatestInstaller", string.Empty));
        Main.instance.QuitGame();
    }

    [ObfuscationAttribute(Exclude = true)]
    private void OnDownloadConfrimCancel()
    {
        Logger.LogInfo("OnDownloadConfrimCancel");
        Main.instance.QuitGame();
    }

  

    public void GetServerInfo()
    {
        Main._BJOj(-1, true);
        StartCoroutine(CorGetServerInfo());
    }


    #region Asset Manage

    static bool _isFirstAssetBundleLoaded = false;
    static string _iosPlatformCode = string.Empty;

    /// <summary>
    /// Shared across instances and scenes. DoSwitch sums the sizes of the entries whose isVersioned
    /// is false.
    /// </summary>
    public static Dictionary<ResourceManager.PackageType, List<AssetContent>> abContents =
        new Dictionary<ResourceManager.PackageType, List<AssetContent>>();
    
    private bool _bIsSwitchAccount;

    /// <summary>
    /// True when the version stored in PlayerPrefs under the url differs from version while Caching
    /// already holds that version. For example, stored 0 with version 3 cached gives true; stored 3
    /// gives false.
    /// </summary>
    bool CheckAssetBundleVersioned(string url, int version)
    {
        int iCacheVer = PlayerPrefs.GetInt(url, 0);
        return iCacheVer != version && Caching.IsVersionCached(url, version);
    }

    AssetContent ParseAssetCotent(string text)
    {
        bool isFromLocalStreamingAssets = false;
        // The StreamingAssetsPath/ prefix is replaced with the platform path, and such entries
        // count as versioned without a cache lookup.
        if (text.Contains("StreamingAssetsPath/"))
        {
            text = text.Replace("StreamingAssetsPath/", DiversePlatformPath.GetStreamingAssetsPath());
            // 如果预置到StreamingAssets里面就不需要再解压到Documents下面了
            isFromLocalStreamingAssets = true;
        }

        string[] parts = text.Split('|');
        // Lines with fewer than five fields yield null; a non-numeric field makes Convert throw.
        if (parts.Length < 5)
        {
            Logger.LogWarning("format invalid url=" + text);
            return null;
        }
        AssetContent assetContent = new AssetContent();
        //url|ver|bin|crc|size
        assetContent.url = parts[0];
        assetContent.version = System.Convert.ToInt32(parts[1]);
        assetContent.isBin = System.Convert.ToInt32(parts[2]) > 0;
        assetContent.crc = System.Convert.ToUInt32(parts[3]);
        assetContent.size = System.Convert.ToInt32(parts[4]);
        // The sixth field is optional; when it is present and positive, the entry is marked for
        // delayed load.
        assetContent.needDelayLoad = parts.Length == 5
            ? false
            : System.Convert.ToInt32(parts[5]) > 0;

        // The key is the last url segment. For example, a/b/ui.ab|3|1|42|2048 gives key ui.ab,
        // version 3, isBin true, crc 42 and size 2048.
        string[] keyParts = assetContent.url.Split('/');
        if (keyParts.Length > 0)
        {
            assetContent.key = keyParts[keyParts.Length - 1];
        }
        else
        {
            assetContent.key = string.Empty;
        }
        assetContent.isVersioned = isFromLocalStreamingAssets ||
                                   Caching.IsVersionCached(assetContent.url, assetContent.version);

        Logger.LogInfo(assetContent.Description);
        return assetContent;
    }

    public IEnumerator httpGet(string url)
    {
        Logger.LogInfo("PanelSGLogin:httpGet" + url);
        var www = new WWW(url);
        yield return www;
        // The response is only logged; callers get nothing back.
        if (string.IsNullOrEmpty(www.error))
        {
            Logger.LogInfo("PanelSGLogin:httpGet cb=" + www.text);
        }
        else
        {
            Logger.LogInfo("PanelSGLogin:httpGet error=" + www.error);
        }
    }

    public IEnumerator httpPost(string url, WWWForm postData)
    {
        Logger.LogInfo("PanelSGLogin:httpPost" + url);
        var www = new WWW(url, postData);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Logger.LogInfo("PanelSGLogin:httpPost cb=" + www.text);
        }
        else
        {
            Logger.LogInfo("PanelSGLogin:httpPost error=" + www.error);
        }
    }

    byte[] SimpleXorEncryption(byte[] bytes)
    {
        byte[] key = System.Text.Encoding.UTF8.GetBytes(Main._8kry._KQ0G("Num", 407345363).ToString());
        int byteLen = bytes.Length;
        int keyLen = key.Length;
        byte[] secured = new byte[byteLen];
        for (int i = 0; i < byteLen; i++)
        {
            secured[i] = (byte) (bytes[i] + key[i % keyLen]);
        }

        return secured;
    }

    /// <summary>
    /// One manifest entry built by ParseAssetCotent. Size is in bytes, and isVersioned keeps the
    /// entry out of the download total.
    /// </summary>
    public class AssetContent
    {
        public int version = 0;
        public uint crc = 0;
        public bool isBin = false;
        public int size = 0;
        public string url;
        public string key;
        public bool isVersioned = false;
        public bool needDelayLoad = false;

        [ObfuscationAttribute(Exclude = true)]
        public string Description
        {
            get
            {
                // A single-line summary used for logging.
                return key +
                       "ver" + version +
                       "crc" + crc +
                       "bin" + isBin +
                       "size=" + size +
                       "_6nUC=" + isVersioned +
                       "url=" + url;
            }
        }
    }

    #endregion
}
