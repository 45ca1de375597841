/*
 * Acts as the long-lived scene controller that the rest of the game reaches through static
 * members. It keeps the shared GameData, the audio mute settings and sound pools, the single
 * message box and wait panel, a server clock offset, and a timer list of delayed calls into
 * DynScirptBehaviour scripts. Awake installs the newest instance, and Start runs the one-time
 * service setup only on the first start in a process, guarded by the static isSTC. Each LateUpdate
 * pumps the RPC manager and TCP sends, advances the connection and timer clocks, and fires due
 * timers; Update turns flagBackToLogin into a disconnect dialog, sends heartbeats and handles
 * Escape. Static helpers that start coroutines go through instance, so Awake must have run first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Reflection;
using System.Diagnostics;
using System.Security.Cryptography;

using Object = UnityEngine.Object;


public class Main : IgnoreTimeScale
{
#region - PublicValue -

    /// <summary>
    /// Awake takes the AudioSource on this object as musicSource.
    /// </summary>
    [System.Reflection.Obfuscation( Exclude=true )]
    public GameObject bgmGO;
    /// <summary>
    /// Awake takes every AudioSource on this object as soundSources; the first one is also the
    /// template that the pooled one-shot and loop sounds are cloned from.
    /// </summary>
    [System.Reflection.Obfuscation( Exclude=true )]
    public GameObject asGO;

    /// <summary>
    /// Assigned outside this class. Start calls GetServerInfo on it without a null check, so it
    /// must be set before Start runs; the Escape handling in Update takes a different branch when
    /// it is null.
    /// </summary>
    public static PanelSGLogin panelSGLogin = null;

    /// <summary>
    /// WaitForDataSync does not leave its first phase until this is true and the TCP manager's ro
    /// is true.
    /// </summary>
    public static bool gPlayerConnected = false;
    /// <summary>
    /// Start loads this and ServerId from PlayerPrefs, falling back to an empty string and 0 when
    /// nothing was saved.
    /// </summary>
    public static string ServerName = string.Empty;
    public static int ServerId = 0;
    public static string encrPwd = string.Empty;
    public static bool isHKVersion = true;

    /// <summary>
    /// Set in Awake and cleared to null in _oNor; it is valid again only after the next Awake.
    /// </summary>
    public static AudioSource musicSource;
    public static AudioSource[] soundSources;
    public static MusicControl gMusicControl;

    /// <summary>
    /// Static, so one GameData lives for the whole process across scene reloads; Initialize runs
    /// only on the first Start and later Starts call _pa9g on it instead.
    /// </summary>
    [System.Reflection.Obfuscation( Exclude=true )]
    public static GameData _8kry = new GameData();

    /// <summary>
    /// The most recent Main to run Awake; static methods use it to start coroutines.
    /// </summary>
    public static Main instance;
    public Dradenia.Network.RPCContext m_Context = new Dradenia.Network.RPCContext();
    public List<string> mHorseLightMsgs = new List<string>();

    /// <summary>
    /// Static, so it survives scene reloads and separates the first Start in a process from every
    /// later one.
    /// </summary>
    private static bool isSTC = false;
    /// <summary>
    /// Mute states mirrored to PlayerPrefs under SGP_SE and SGP_BGM, where 1 means muted and any
    /// other stored value, including the missing-key default of 0, means unmuted.
    /// </summary>
    private static bool mbSoundMute = false;
    private static bool mbMusicMute = false;
    private static string SGP_SE = "sgpSE";
    private static string SGP_BGM = "sgpBGM";
    /// <summary>
    /// Time.time before which _IRna and _SrE4 drop new messages; each shown message pushes it one
    /// second ahead.
    /// </summary>
    private static float lastShowMessageTime = 0f;

    /// <summary>
    /// At most one message box exists at a time; CreateMessageBoxGo destroys the old one before
    /// making a new one.
    /// </summary>
    public static GameObject messageBoxGo = null;
    /// <summary>
    /// Single wait panel, created lazily by _BJOj and destroyed by _jl3e.
    /// </summary>
    public static GameObject goWaitting = null;  

    // 已加载预设的资源
    static private List<string> loadList = new List<string>();

    /// <summary>
    /// Set by _oNor and cleared when WaitForDataSync finishes; while it is set, Update consumes
    /// flagBackToLogin without showing the offline dialog.
    /// </summary>
    public static bool isClickBackToLogin = false;
    public static bool waittingConnectLoginSuccess = false;

    /// <summary>
    /// Raised by HeartbeatTimeout; Update consumes it on the next frame and clears it.
    /// </summary>
    public static bool flagBackToLogin = false;
    /// <summary>
    /// Seconds added up in LateUpdate and compared with reConnectInterval. The large negative start
    /// keeps it far below any interval, so no heartbeat fires until some code sets it to 0.
    /// </summary>
    public static float waittingConnectTime = -10000000000f;

    /// <summary>
    /// A value of 0 or below turns heartbeats off. WaitForDataSync sets 10 with reConnectTime 5 in
    /// battle: a heartbeat goes out once 10 seconds have built up, and HeartbeatTimeout waits 5
    /// scaled seconds before forcing a disconnect.
    /// </summary>
    public static float reConnectInterval = -1f;
    public static float reConnectTime = 5f;

    /// <summary>
    /// When true, Update consumes flagBackToLogin without showing the offline dialog.
    /// </summary>
    public static bool inShowTimeOut = false;
    public static bool _isSwiching = false;
    public static bool _LDyc = false;
    public const int SERVER_COUNT_PER_PAGE = 10;

    /// <summary>
    /// Pool of cloned one-shot sources reused by _S5zZ; _oNor empties it.
    /// </summary>
    public static List<AudioSource> mAudioSources = new List<AudioSource>();
    /// <summary>
    /// Looping sources keyed by sound name; _UxYc may move an idle source to a new key, and _5yHs
    /// removes and destroys one.
    /// </summary>
    public static Dictionary<string, AudioSource> mAudioLoopSources = new Dictionary<string, AudioSource>();

    public static string strSpace = string.Empty;

    [System.Reflection.Obfuscation( Exclude=true )]
    public static bool _1AKF = true;

    /// <summary>
    /// Non-null while an unused-asset unload is waiting or running; aee and both UnloadUnusedAssets
    /// overloads read it as a busy flag.
    /// </summary>
    public static AsyncOperation _mhdw = null;

    [System.Reflection.Obfuscation( Exclude=true )]
    public static bool isMiPushSuccess = false;

#endregion


#region - PrivateValue - 
    private const int timesRecover = -1;

    private const int timesOnceAwake = 0;

    private const int timesTwiceAwake = 1;

    private const int timesDone = 2;

    /// <summary>
    /// Server local time minus device time, set by _pxjO and added to DateTime.Now by _SPeh.
    /// </summary>
    private static TimeSpan timeSpan;

    /// <summary>
    /// Tick deadline before which Escape is ignored; it starts at 0, so the first press always
    /// counts.
    /// </summary>
    private long curTime;

    /// <summary>
    /// Clock for timerList, advanced in LateUpdate by the value UpdateRealTimeDelta returns; each
    /// DelayObjectInfo stores its due time on this same clock.
    /// </summary>
    private static float checkTime = 0f;
    private static List<DelayObjectInfo> timerList = new List<DelayObjectInfo>();

    /// <summary>
    /// Worked out once when the class initializes against a 960x640 reference layout, so a later
    /// change in screen size is not reflected.
    /// </summary>
    private static float scaleH = Screen.height / 640f;
    private static float scaleW = Screen.width / 960f;

    /// <summary>
    /// Weights for the first five UTF-8 bytes in _3g9u.
    /// </summary>
    private static int[] digitWeights = new int[] { 10000, 1000, 100, 10, 1 };

#endregion

    /// <summary>
    /// Takes a server timestamp in seconds since the Unix epoch and records how far the server's
    /// local time is from the device clock. One second is 10,000,000 ticks, so val = 90 adds
    /// 900,000,000 ticks. The cast to long comes before the multiply so large uint values do not
    /// overflow 32 bits.
    /// </summary>
    public static void _pxjO( uint val )
    {
        System.DateTime startTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, 0 ).AddTicks( (long)val * 10000000 );
        
        System.DateTime dt = startTime.ToLocalTime();
        // A positive span means the server is ahead of the device.
        timeSpan = dt.Subtract( System.DateTime.Now );

        Logger.LogInfo( timeSpan.ToString() );
    }

    /// <summary>
    /// Device time corrected by the offset from _pxjO; before _pxjO has run the offset is zero, so
    /// this returns plain DateTime.Now.
    /// </summary>
    public static System.DateTime _SPeh()
    {
        return System.DateTime.Now.Add( timeSpan );
    }

    public static bool NoConnection()
    {
        return Application.internetReachability == NetworkReachability.NotReachable;
    }

    /// <summary>
    /// Awake destroys the GameObject of any earlier Main, so each scene load leaves only the newest
    /// instance registered; it then rebinds the audio sources and clears any leftover message box
    /// and wait panel.
    /// </summary>
    void Awake()
    {
        if ( instance != null )
        {
            Destroy( instance.gameObject );
        }
        instance = this;
        
        musicSource = bgmGO.GetComponent<AudioSource>();
        soundSources = asGO.GetComponents<AudioSource>();
        _GMZ3();
        // With its default argument this also calls AccServantDpy_Client.Clear.
        _jl3e();
    }

    /// <summary>
    /// Walks each token list and retypes every identifier that the environment's parser lists as a
    /// type name, then compiles the file with the flag b. An identifier right after a TYPE token or
    /// after "." keeps its identifier type. For example, in "Vector3 v" a registered Vector3
    /// becomes TYPE, while in "a.Vector3", or in "Foo Vector3" where Foo is already TYPE, it stays
    /// an identifier.
    /// </summary>
    public static void _uTxc( Dictionary<string, IList<CSLE.Token>> files, bool b, CSLE.CLS_Environment env )
    {
        foreach ( KeyValuePair<string, IList<CSLE.Token>> pair in files )
        {
            for ( int i = 0; i < pair.Value.Count; ++i )
            {
                if ( pair.Value[i].type == CSLE.TokenType.IDENTIFIER &&
                     env.tokenParser.types.Contains( pair.Value[i].text ) )
                {
                    if ( i > 0 )
                    {
                        if ( pair.Value[i - 1].type == CSLE.TokenType.TYPE ||
                             pair.Value[i - 1].text == "." )
                            continue;
                    }
                    // The token is copied out, changed and written back through the list indexer,
                    // so the list ends up holding the retyped token.
                    CSLE.Token token = pair.Value[i];
                    token.type = CSLE.TokenType.TYPE;
                    pair.Value[i] = token;
                }
            }
            env.File_CompileToken( pair.Key, pair.Value, b );
        }
    }

    /// <summary>
    /// Returns the MD5 digest of the UTF-8 bytes of str as 32 lowercase hex characters, two per
    /// byte through the "x2" format; for example a byte 0x0A becomes "0a".
    /// </summary>
    public static string _FQnt( string str )
    {
        MD5 md5Hasher = new MD5CryptoServiceProvider();
        byte[] arrbytHashValue = md5Hasher.ComputeHash( System.Text.Encoding.UTF8.GetBytes( str ) );  //因为是MD5,所以是128位,16字节大小

        string sHashValue = string.Empty;
        for ( int i = 0; i < arrbytHashValue.Length; i++ )
        {
            sHashValue += arrbytHashValue[i].ToString( "x2" );
        }
        return sHashValue;
    }

    /// <summary>
    /// The last 16 bytes form a trailer: bytes 0 to 3 are a big-endian offset where the payload
    /// starts, and bytes 4 and 5 are two seeds. The payload runs from offset up to the trailer.
    /// Each odd index first decrements key1 and subtracts it, and each even index first increments
    /// key2 and subtracts it, with byte wraparound. With key1 = 10 and key2 = 20, indices 0, 1, 2,
    /// 3 have 21, 9, 22, 8 subtracted. The result is read as UTF-8.
    /// </summary>
    string DecodeBytes( byte[] bytes )
    {
        uint offset = (uint)bytes[bytes.Length - 16] << 24 | (uint)bytes[bytes.Length - 16 + 1] << 16 | (uint)bytes[bytes.Length - 16 + 2] << 8 | bytes[bytes.Length - 16 + 3];
        byte key1 = bytes[bytes.Length - 16 + 4];
        byte key2 = bytes[bytes.Length - 16 + 5];

        // An offset past the trailer start yields an empty string, which _dtns treats as nothing
        // to run.
        if ( bytes.Length - 16 - (long)offset < 0 )
        {
            return string.Empty;
        }

        byte[] newBytes = new byte[bytes.Length - 16 - (long)offset];
        Buffer.BlockCopy( bytes, (int)offset, newBytes, 0, newBytes.Length );

        for ( int i = 0; i < newBytes.Length; i++ )
        {
            if ( i % 2 > 0 )
            {
                key1--;
                newBytes[i] = (byte)( newBytes[i] - key1 );
            }
            else
            {
                key2++;
                newBytes[i] = (byte)( newBytes[i] - key2 );
            }
        }
        return Encoding.UTF8.GetString( newBytes );
    }
    
    /// <summary>
    /// One second after start, loads a file from streaming assets, passes its bytes through
    /// ResourceManager._dUEo and DecodeBytes, and hands the text to ForTestScript's object. It then
    /// polls every 0.1 seconds until ForTestScript.compileDone is set, clears that flag for the
    /// next use, and creates the "TestBgMap" script object under this object's parent. A load error
    /// or an empty decode result ends it without doing anything.
    /// </summary>
    public IEnumerator _dtns()
    {
        yield return new WaitForSeconds( 1);

        WWW www = new WWW( DiversePlatformPath.GetStreamingAssetsPath() + "Login/MainScene.jpg" );
        yield return www;

        if ( string.IsNullOrEmpty( www.error) )
        {
            string str = DecodeBytes( ResourceManager._dUEo(www.bytes) );
            if (!string.IsNullOrEmpty(str))
            {
                ForTestScript.gGo.SendMessage( "testClass", str);
                while (!ForTestScript.compileDone)
                {
                    yield return new WaitForSeconds(0.1f);
                }

                ForTestScript.compileDone = false;

                DynScirptBehaviour._6bpG( "TestBgMap", gameObject.transform.parent );
            }
        }
    }

    /// <summary>
    /// Start keeps this object across scene loads, caps the frame rate at 30 and keeps the screen
    /// awake. It then applies the saved mute states to every source in soundSources and to
    /// musicSource, so Awake must already have filled those arrays.
    /// </summary>
    public void Start()
    {
        DontDestroyOnLoad( gameObject );
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        ServerName = PlayerPrefs.GetString( "sgLastLoginServer", string.Empty );
        ServerId = PlayerPrefs.GetInt( "sgLastLoginServerId", 0 );

        int soundMute = PlayerPrefs.GetInt( SGP_SE );
        mbSoundMute = soundMute == 1;
        foreach ( AudioSource source in soundSources )
        {
            source.mute = mbSoundMute;
        }

        int musicMute = PlayerPrefs.GetInt( SGP_BGM );
        mbMusicMute = musicMute == 1;
        musicSource.mute = mbMusicMute;

        // Resets the connection clock on every Start so no heartbeat fires until a connection flow
        // sets it to 0.
        waittingConnectTime = -10000000000f;
        DynScirptBehaviour.Init();

        // The first Start in the process initializes the script host, GameData, the RPC hash
        // tables, resources and the SDK, and starts the _dtns load; isSTC makes later Starts,
        // after a return to the Login scene, call _8kry._pa9g instead.
        if ( !isSTC )
        {
            ForTestScript.Init();
            StartCoroutine( _dtns() );
            _8kry.Initialize();
            RPCBase_LoginService_S.RegisterRpcHashes();
            AccServantDpy_Client.RegisterRpcHashes();
            SGChat_Client.RegisterRpcHashes();
            ResourceManager.Init();
            BratavanSDK.Init();
            Logger.LogWarning( "systemMemorySize=" + SystemInfo.systemMemorySize.ToString() );
            isSTC = true;
            // Writes 2 as the selected language on every first start, replacing any earlier
            // choice.
            PlayerPrefs.SetInt( "selectedLanguage", 2 );
            PlayerPrefs.Save();
        }
        else
        {
            _8kry._pa9g();
        }

        panelSGLogin.GetServerInfo();
    }

    /// <summary>
    /// Stops the RPC network manager and calls __rN5 on the current TCP manager when the app quits.
    /// </summary>
    void OnApplicationQuit()
    {
        Dradenia.Network.RPCNetMgr.GetInstance().isRunning = false;
        _8kry._oJkZ.__rN5();
    }

    public static bool _kTJg()
    {
        return mbSoundMute;
    }

    /// <summary>
    /// Applies the mute to every source in soundSources and saves it at once. Pooled clones that
    /// are already playing are not changed, but _S5zZ, _6hD1 and _UxYc start nothing new while
    /// mbSoundMute is true.
    /// </summary>
    public static void __3lc( bool mute )
    {
        foreach ( AudioSource source in soundSources )
        {
            source.mute = mute;
        }
        mbSoundMute = mute;
        int value = mute ? 1 : 0;
        PlayerPrefs.SetInt( SGP_SE, value );
        PlayerPrefs.Save();
    }

    public static bool _YQAm()
    {
        return mbMusicMute;
    }

    /// <summary>
    /// Mutes or unmutes the music source and saves the choice under SGP_BGM; musicSource must not
    /// be null, which holds only between Awake and a call to _oNor.
    /// </summary>
    public static void _whqi( bool mute )
    {
        musicSource.mute = mute;
        mbMusicMute = mute;
        int value = mute ? 1 : 0;
        PlayerPrefs.SetInt( SGP_BGM, value );
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Shows a tip box under the login UI root if one exists, otherwise under the main menu root,
    /// and then blocks further tips for one second. If neither root exists the message is dropped
    /// and the one-second block is not set, so the next call can try again at once.
    /// </summary>
    public static void _IRna( string message )
    {
        if ( lastShowMessageTime > Time.time )
        {
            return;
        }

        GameObject loginRoot = GameObject.Find( "LoginUIRoot" );
        if ( loginRoot != null )
        {
            OneTipsBox.NewInstance( loginRoot, message );
        }
        else
        {
            GameObject mainMenuRoot = GameObject.Find( "MainMenuRoot" );
            if ( mainMenuRoot != null )
            {
                OneTipsBox.NewInstance( mainMenuRoot, message );
            }
            else
            {
                return;
            }
        }
        lastShowMessageTime = Time.time + 1f;
    }

    /// <summary>
    /// Same throttle and root search as _IRna, and the two share lastShowMessageTime, but this one
    /// creates a OneTipsTop; a message from either one blocks both for a second.
    /// </summary>
    public static void _SrE4( string message )
    {
        if ( lastShowMessageTime > Time.time )
        {
            return;
        }

        GameObject loginRoot = GameObject.Find( "LoginUIRoot" );
        if ( loginRoot != null )
        {
            OneTipsTop.NewInstance( loginRoot, message );
        }
        else
        {
            GameObject mainMenuRoot = GameObject.Find( "MainMenuRoot" );
            if ( mainMenuRoot != null )
            {
                OneTipsTop.NewInstance( mainMenuRoot, message );
            }
            else
            {
                return;
            }
        }
        lastShowMessageTime = Time.time + 1f;
    }

    /// <summary>
    /// Keeps a single box: the previous one is destroyed first. The box is parented to the login
    /// root at z = -5000 or else to the main menu root at z = -3000. With neither root it stays
    /// unparented at the first position it was given, z = -400.
    /// </summary>
    private static void CreateMessageBoxGo( string prefabPath )
    {
        if ( messageBoxGo != null )
        {
            Object.DestroyObject( messageBoxGo );
        }

        // Resources.Load returns null for a missing prefab, and Instantiate would then fail, so
        // prefabPath must name an existing resource.
        messageBoxGo = (GameObject)Object.Instantiate( Resources.Load( prefabPath ) as GameObject, new Vector3( 0f, 0f, 0f ), Quaternion.identity );
        messageBoxGo.transform.localPosition = new Vector3( 0f, 0f, -400f );

        GameObject loginRoot = GameObject.Find( "LoginUIRoot" );
        if ( loginRoot != null )
        {
            messageBoxGo.transform.parent = loginRoot.transform;
            messageBoxGo.transform.localScale = new Vector3( 1f, 1f, 1f );
            messageBoxGo.transform.localPosition = new Vector3( 0f, 0f, -5000f );
        }
        else
        {
            GameObject mainMenuRoot = GameObject.Find( "MainMenuRoot" );
            if ( mainMenuRoot != null )
            {
                messageBoxGo.transform.parent = mainMenuRoot.transform;
                messageBoxGo.transform.localScale = new Vector3( 1f, 1f, 1f );
                messageBoxGo.transform.localPosition = new Vector3( 0f, 0f, -3000f );
            }
        }
    }

    public static void _dOPq( string message )
    {
        _dOPq( string.Empty, message, string.Empty, null );
    }

    public static void _dOPq( string message, MessageBox.OnPopupConfirm onConfirm )
    {
        _dOPq( string.Empty, message, string.Empty, onConfirm );
    }

    /// <summary>
    /// Builds a one-button MessageBox; the shorter overloads pass empty title and button text. The
    /// GetComponent check means a prefab without MessageBox just shows the bare object.
    /// </summary>
    public static void _dOPq( string title, string message, string buttonText, MessageBox.OnPopupConfirm onConfirm )
    {
        CreateMessageBoxGo( "Prefab/UI/MessageBox" );

        MessageBox box = messageBoxGo.GetComponent<MessageBox>();
        if ( box )
        {
            box.SetupMessageBox( title, message, buttonText, onConfirm );
        }
    }

    public static void _nSJq( string callback, string message, DynScirptBehaviour script )
    {
        _nSJq( callback, string.Empty, message, string.Empty, script );
    }

    /// <summary>
    /// Same one-button box, but the confirm action is named by callback and called on the given
    /// dynamic script rather than through a delegate.
    /// </summary>
    public static void _nSJq( string callback, string title, string message, string buttonText, DynScirptBehaviour script )
    {
        CreateMessageBoxGo( "Prefab/UI/MessageBox" );

        MessageBox box = messageBoxGo.GetComponent<MessageBox>();
        if ( box )
        {
            box.SetupMessageBox( title, message, buttonText, callback, script );
        }
    }

    public static void _W_TH( string message, MessageBox2.OnConfirm onConfirm )
    {
        _W_TH( string.Empty, message, string.Empty, string.Empty, onConfirm, null );
    }

    public static void _W_TH( string message, MessageBox2.OnConfirm onConfirm, MessageBox2.OnCancel onCancel )
    {
        _W_TH( string.Empty, message, string.Empty, string.Empty, onConfirm, onCancel );
    }

    /// <summary>
    /// Builds a two-button MessageBox2 with delegate handlers; the shorter overloads leave the
    /// titles and button texts empty and the cancel handler null.
    /// </summary>
    public static void _W_TH( string title, string message, string confirmText, string cancelText, MessageBox2.OnConfirm onConfirm, MessageBox2.OnCancel onCancel )
    {
        CreateMessageBoxGo( "Prefab/UI/MessageBox2" );

        MessageBox2 box = messageBoxGo.GetComponent<MessageBox2>();
        if ( box )
        {
            box.SetupMessageBox( title, message, confirmText, cancelText, onConfirm, onCancel );
        }
    }

    public static void _QV4Z( string callback, string message, DynScirptBehaviour script )
    {
        _QV4Z( callback, string.Empty, message, string.Empty, string.Empty, script );
    }

    /// <summary>
    /// Two-button box whose confirm action is a method name on the dynamic script; the extra text
    /// and its two positions are empty and zero here, and the overload below passes them in.
    /// </summary>
    public static void _QV4Z( string callback, string title, string message, string confirmText, string cancelText, DynScirptBehaviour script )
    {
        CreateMessageBoxGo( "Prefab/UI/MessageBox2" );

        MessageBox2 box = messageBoxGo.GetComponent<MessageBox2>();
        if ( box )
        {
            box.SetupMessageBox( title, message, string.Empty, Vector3.zero, Vector3.zero, confirmText, cancelText, callback, string.Empty, script );
        }
    }

    public static void _QV4Z( string callback, string title, string message, string confirmText, string cancelText, DynScirptBehaviour script, string extra, Vector3 extraPos1, Vector3 extraPos2 )
    {
        CreateMessageBoxGo( "Prefab/UI/MessageBox2" );

        MessageBox2 box = messageBoxGo.GetComponent<MessageBox2>();
        if ( box )
        {
            box.SetupMessageBox( title, message, extra, extraPos1, extraPos2, confirmText, cancelText, callback, string.Empty, script );
        }
    }

    /// <summary>
    /// Changes the cancel text of the box currently shown; it does nothing when there is no box or
    /// when the box has no MessageBox2.
    /// </summary>
    public static void _D_ds( string cancelText )
    {
        if ( messageBoxGo != null )
        {
            MessageBox2 box = messageBoxGo.GetComponent<MessageBox2>();
            if ( box )
            {
                box.SetStrOnCancel( cancelText );
            }
        }
    }

    /// <summary>
    /// Destroys the current message box and clears the reference so the next CreateMessageBoxGo
    /// starts fresh.
    /// </summary>
    public static void _GMZ3()
    {
        if ( messageBoxGo != null )
        {
            Object.DestroyObject( messageBoxGo );
            messageBoxGo = null;
        }
    }

    /// <summary>
    /// A movie name that contains the intro key is replaced by the saved "StartMovieURL" preference
    /// when that is not empty. ".mp4" is always appended, so both the name and the saved value must
    /// omit the extension. Tapping cancels playback.
    /// </summary>
    public static void _MJjr( string movie )
    {
        if ( movie.Contains( "ghz_fistMove" ) && !string.IsNullOrEmpty( PlayerPrefs.GetString( "StartMovieURL", string.Empty ) ) )
        {
            movie = PlayerPrefs.GetString( "StartMovieURL", string.Empty );
        }
        Logger.LogWarning( "start load " + movie );
        Handheld.PlayFullScreenMovie( movie + ".mp4", Color.black, FullScreenMovieControlMode.CancelOnInput );
    }

    /// <summary>
    /// Creates the wait panel once and reuses it afterwards; every call overwrites
    /// PanelWait.mLimitTime and shows or hides its content. _qQQO passes -1 for the time.
    /// </summary>
    public static void _BJOj( float waitTime = 10f, bool showContent = true )
    {
        PanelWait.mLimitTime = waitTime;
        if ( goWaitting == null )
        {
            goWaitting = (GameObject)Object.Instantiate( Resources.Load( "Static/Prefab/PanelWait" ) as GameObject, new Vector3( 0f, 0f, -5f ), Quaternion.identity );
            goWaitting.transform.localPosition = new Vector3( 0f, 0f, -200f );
        }
        goWaitting.GetComponent<PanelWait>().goContent.SetActive( showContent );
    }

    /// <summary>
    /// Destroys the wait panel if there is one. The default also calls AccServantDpy_Client.Clear;
    /// the timeout paths pass false to skip that.
    /// </summary>
    public static void _jl3e( bool clear = true )
    {
        if ( clear )
        {
            AccServantDpy_Client.Clear();
        }

        if ( goWaitting != null )
        {
            Object.Destroy( goWaitting );
            goWaitting = null;
        }
    }

    /// <summary>
    /// Builds a number from localized text pieces looked up by "MSG_CN_NUM" keys, from high place
    /// to low, skipping zero digits. For 23456 the order is 2, the 10000 key, 3, the 1000 key, 4,
    /// the 100 key, 5, the 10 key, 6. For 105 it is 1, the 100 key, 5. Zero gives an empty string,
    /// and any value of 1000000 or more gives one fixed three-piece result.
    /// </summary>
    public static string _LJVt( int value )
    {
        string result = string.Empty;
        if ( value < 0 )
        {
            result += _8kry._mIjp( "MSG_CN_NUM -" );
            value = -value;
        }

        if ( value >= 1000000 )
        {
            result = result + _8kry._mIjp( "MSG_CN_NUM1" ) + _8kry._mIjp( "MSG_CN_NUM100" ) + _8kry._mIjp( "MSG_CN_NUM10000" );
        }
        else
        {
            int digit = 0;
            if ( value >= 10000 )
            {
                // For 100000 to 999999 the hundred-thousands digit comes out with the 10 key ahead
                // of the ten-thousands digit; for example 150000 gives 1, the 10 key, 5, the 10000
                // key.
                digit = value / 100000;
                if ( digit > 0 )
                {
                    result = result + _8kry._mIjp( "MSG_CN_NUM" + digit.ToString() ) + _8kry._mIjp( "MSG_CN_NUM10" );
                }
                digit = value / 10000 % 10;
                if ( digit > 0 )
                {
                    result += _8kry._mIjp( "MSG_CN_NUM" + digit.ToString() );
                }
                result += _8kry._mIjp( "MSG_CN_NUM10000" );
            }

            digit = value / 1000 % 10;
            if ( digit > 0 )
            {
                result = result + _8kry._mIjp( "MSG_CN_NUM" + digit.ToString() ) + _8kry._mIjp( "MSG_CN_NUM1000" );
            }
            digit = value / 100 % 10;
            if ( digit > 0 )
            {
                result = result + _8kry._mIjp( "MSG_CN_NUM" + digit.ToString() ) + _8kry._mIjp( "MSG_CN_NUM100" );
            }
            digit = value / 10 % 10;
            if ( digit > 0 )
            {
                result = result + _8kry._mIjp( "MSG_CN_NUM" + digit.ToString() ) + _8kry._mIjp( "MSG_CN_NUM10" );
            }
            digit = value % 10;
            if ( digit > 0 )
            {
                result += _8kry._mIjp( "MSG_CN_NUM" + digit.ToString() );
            }
        }
        return result;
    }

    /// <summary>
    /// Hides both UI roots and restores timeScale to 1, because the WaitForSeconds in CorQuitGame
    /// would never finish while time is paused.
    /// </summary>
    public void QuitGame()
    {
        GameObject mainMenuRoot = GameObject.Find( "MainMenuRoot" );
        if ( mainMenuRoot != null )
        {
            mainMenuRoot.SetActive( false );
        }

        GameObject loginRoot = GameObject.Find( "LoginUIRoot" );
        if ( loginRoot != null )
        {
            loginRoot.SetActive( false );
        }

        Time.timeScale = 1f;
        StartCoroutine( CorQuitGame( 0.01f ) );
    }

    /// <summary>
    /// After a short scaled wait, asks the application to quit and then kills the current process.
    /// </summary>
    IEnumerator CorQuitGame( float delay )
    {
        yield return new WaitForSeconds( delay );

        Application.Quit();
        Process.GetCurrentProcess().Kill();
    }

    /// <summary>
    /// Preloads Spine skeleton data for the renderer on a worker thread while this coroutine polls
    /// each frame for spineThread.isDone. loadList holds the paths being loaded: a second caller
    /// for the same path only waits until the first one removes it and does not start another
    /// thread. Both callers then reset the renderer if it still exists.
    /// </summary>
    public IEnumerator _XG9f( string path, SkeletonRenderer skeletonRenderer )
    {
        if ( loadList.Contains( path ) )
        {
            while ( loadList.Contains( path ) )
            {
                yield return null;
            }
        }
        else
        {
            loadList.Add( path );
            SkeletonDataAsset.SpineThread spineThread = new SkeletonDataAsset.SpineThread();
            skeletonRenderer.skeletonDataAsset.PreLoad( spineThread, skeletonRenderer.replaces );
            System.Threading.ThreadStart threadStart = new System.Threading.ThreadStart( spineThread.run );
            System.Threading.Thread thread = new System.Threading.Thread( threadStart );
            thread.Start();

            while ( !spineThread.isDone )
            {
                yield return null;
            }
            // The path must be removed once the thread finishes, or every later caller for it
            // would wait forever.
            loadList.Remove( path );
        }

        if ( skeletonRenderer != null )
        {
            skeletonRenderer.Reset();
        }
    }

    /// <summary>
    /// Back-to-login path: marks the return as user-chosen so Update ignores a pending disconnect
    /// flag. It drops queued sends, unpauses time, saves prefs, closes the TCP manager and puts a
    /// fresh one in _8kry, and loads the Login scene. The audio references and pools are cleared so
    /// the Main that Awake installs after the reload starts with empty pools.
    /// </summary>
    public static void _oNor()
    {
        isClickBackToLogin = true;
        Dradenia.Network.TcpManager.ClearSendQueue();
        Time.timeScale = 1f;
        PlayerPrefs.Save();
        Logger.LogInfo( "__rN5-Main _oNor()" );
        _8kry._oJkZ.__rN5();
        _8kry._oJkZ = new Dradenia.Network.TcpManager();
        Logger.LogInfo( "_oNor===========================================================" );
        musicSource = null;
        gMusicControl = null;
        Application.LoadLevel( "Login" );
        mAudioSources.Clear();
        mAudioLoopSources.Clear();
    }

    /// <summary>
    /// Reconnect path: shows the wait panel, restarts WaitForDataSync, replaces the TCP manager and
    /// calls _amTa on the new one. Time must run again first, through the battle script's
    /// SetSpeedUp or timeScale = 1, because WaitForDataSync waits with scaled WaitForSeconds and
    /// the disconnect paths had paused time.
    /// </summary>
    public static void _qQQO()
    {
        _BJOj( -1f, true );
        // Started and stopped by name, because Unity's StopCoroutine with a string only stops
        // coroutines started with that same string.
        instance.StopCoroutine( "WaitForDataSync" );
        waittingConnectLoginSuccess = true;

        GameObject battleField = GameObject.Find( "BattleField" );
        if ( battleField != null )
        {
            battleField.GetComponent<DynScirptBehaviour>()._NLSW( "SetSpeedUp" );
        }
        else
        {
            Time.timeScale = 1f;
        }

        PlayerPrefs.Save();
        Logger.LogInfo( "__rN5-_qQQO()" );
        _8kry._oJkZ.__rN5();
        _8kry._oJkZ = new Dradenia.Network.TcpManager();
        _8kry._oJkZ._amTa();
        Logger.LogInfo( "_qQQO===========================================================" );
        instance.StartCoroutine( "WaitForDataSync" );
    }

    /// <summary>
    /// Two timed phases, each counted in 0.1-second steps of scaled time: up to 10 seconds for
    /// gPlayerConnected and the TCP manager's ro, then up to 30 seconds for
    /// PanelDownloadAndLoading.waittingDataSynFromServer to be cleared elsewhere. Either timeout
    /// pauses time, stops heartbeats, closes the connection and offers reconnect (_qQQO) or back to
    /// login (_oNor). On success it resends the queued commands and, in battle, turns heartbeats on
    /// again.
    /// </summary>
    IEnumerator WaitForDataSync()
    {
        // Raised here so the second phase waits until other code clears it.
        PanelDownloadAndLoading.waittingDataSynFromServer = true;
        float timeout = 10f;

        while ( !gPlayerConnected || !_8kry._oJkZ.ro )
        {
            Logger.LogInfo( "waitting for PlayerStatusEnum and aesReady" );
            yield return new WaitForSeconds( 0.1f );

            timeout -= 0.1f;
            if ( timeout <= 0f )
            {
                _jl3e( false );
                timeout = 30f;
                Time.timeScale = 0f;
                waittingConnectLoginSuccess = false;
                StopCoroutine( "HeartbeatTimeout" );
                waittingConnectTime = 0f;
                // -1 turns the heartbeat check in Update off while the offline dialog is shown.
                reConnectInterval = -1f;
                _8kry._oJkZ.__rN5();
                _W_TH( string.Empty, _8kry._mIjp( "MSG_OFFLINE_MSG" ), _8kry._mIjp( "MSG_OFFLINE_BUTTON_RECONNECT" ), _8kry._mIjp( "MSG_OFFLINE_BUTTON_BACK2LOGIN" ), new MessageBox2.OnConfirm( _qQQO ), new MessageBox2.OnCancel( _oNor ) );
                yield break;
            }
        }

        Logger.LogInfo( "Main.gPlayerStatus==PlayerStatusEnum.InConnect&&Main._8kry._TWEA.aesReady" );
        BratavanSDK._4N1d();
        timeout = 30f;

        while ( PanelDownloadAndLoading.waittingDataSynFromServer )
        {
            yield return new WaitForSeconds( 0.1f );

            timeout -= 0.1f;
            if ( timeout <= 0f )
            {
                _jl3e( false );
                timeout = 30f;
                Time.timeScale = 0f;
                StopCoroutine( "HeartbeatTimeout" );
                waittingConnectTime = 0f;
                reConnectInterval = -1f;
                waittingConnectLoginSuccess = false;
                _8kry._oJkZ.__rN5();
                _W_TH( string.Empty, _8kry._mIjp( "MSG_OFFLINE_MSG" ), _8kry._mIjp( "MSG_OFFLINE_BUTTON_RECONNECT" ), _8kry._mIjp( "MSG_OFFLINE_BUTTON_BACK2LOGIN" ), new MessageBox2.OnConfirm( _qQQO ), new MessageBox2.OnCancel( _oNor ) );
                yield break;
            }
        }

        // Commands queued while offline are sent again only after the data sync, so they reach the
        // new session.
        Dradenia.Network.TcpManager.ReSendOldQueue();
        _8kry._AzBj.ResendLastComman();
        waittingConnectLoginSuccess = false;
        isClickBackToLogin = false;

        GameObject battleField = GameObject.Find( "BattleField" );
        if ( battleField != null )
        {
            waittingConnectTime = 0f;
            // In battle, heartbeats restart right away, since waittingConnectTime is 0: one goes
            // out after 10 seconds, and a missed reply after 5 more seconds raises flagBackToLogin
            // through HeartbeatTimeout.
            reConnectInterval = 10f;
            reConnectTime = 5f;
            battleField.GetComponent<DynScirptBehaviour>()._NLSW( "CheckReSendPVP_Request" );
        }
    }

    [System.Reflection.Obfuscation( Exclude=true )]
    void OnApplicationPause( bool pause )
    {
    }

	// Update is called once per frame
    void Update() {
        // A raised flag is consumed once. The clock is parked at its sentinel so no heartbeat
        // follows, and the dialog is skipped when the user already chose to leave or a timeout
        // dialog is showing. Otherwise the wait panel's coroutines are stopped, the panel is
        // removed without clearing, heartbeats stop, time is paused and the connection is closed
        // before the choice is offered.
        if ( flagBackToLogin )
        {
            waittingConnectTime = -10000000000f;
            flagBackToLogin = false;
            if ( !isClickBackToLogin && !inShowTimeOut )
            {
                if ( goWaitting != null )
                {
                    goWaitting.GetComponent<PanelWait>().StopAllCoroutines();
                    _jl3e( false );
                }
                
                StopCoroutine( "HeartbeatTimeout" );
                waittingConnectTime = 0;
                reConnectInterval = -1f;
                Time.timeScale = 0f;
                _8kry._oJkZ.__rN5();

                GameObject battleField = GameObject.Find( "BattleField" );
                if ( battleField != null )
                {
                    // The battle script is asked first, and the "ForceBack2Login" value read
                    // afterwards, default 0, decides between a login-only dialog and the reconnect
                    // dialog.
                    battleField.GetComponent<DynScirptBehaviour>()._NLSW( "CheckForceBack2Login" );
                    if ( _8kry._KQ0G( "ForceBack2Login", 0 ) > 0 )
                    {
                        _dOPq( string.Empty, _8kry._mIjp( "MSG_OFFLINE_FORCE_BACK2LOGIN" ), _8kry._mIjp( "MSG_OFFLINE_BUTTON_BACK2LOGIN" ), new MessageBox.OnPopupConfirm( _oNor ) );
                    }
                    else
                    {
                        _W_TH( string.Empty, _8kry._mIjp( "MSG_OFFLINE_MSG" ), _8kry._mIjp( "MSG_OFFLINE_BUTTON_RECONNECT" ), _8kry._mIjp( "MSG_OFFLINE_BUTTON_BACK2LOGIN" ), new MessageBox2.OnConfirm( _qQQO ), new MessageBox2.OnCancel( _oNor ) );
                    }
                }
                else
                {
                    _W_TH( string.Empty, _8kry._mIjp( "MSG_OFFLINE_MSG" ), _8kry._mIjp( "MSG_OFFLINE_BUTTON_RECONNECT" ), _8kry._mIjp( "MSG_OFFLINE_BUTTON_BACK2LOGIN" ), new MessageBox2.OnConfirm( _qQQO ), new MessageBox2.OnCancel( _oNor ) );
                }
            }
        }

        // Fires on every frame in which the clock is at or past a positive interval;
        // HeartbeatTimeout is started by name so the stop calls elsewhere can cancel it.
        if ( reConnectInterval > 0f && waittingConnectTime >= reConnectInterval )
        {
            _8kry._AzBj.Heartbeat();
            StartCoroutine( "HeartbeatTimeout" );
        }
        

        // GetKey is true while the key is held, so the tick deadline allows one action per 0.3
        // seconds (3,000,000 ticks of 100 ns).
        if ( Input.GetKey( KeyCode.Escape ) )
        {
            if ( curTime < System.DateTime.Now.Ticks )
            {
                curTime = System.DateTime.Now.Ticks + 3000000;

                // Local handling happens only when BratavanSDK.QuitGame returns false. On the
                // login panel, Escape closes the server list, else the notice, else quits;
                // elsewhere it calls _eiyK on the shared dynamic script _intF.
                if ( !BratavanSDK.QuitGame() )
                {

                    if ( panelSGLogin != null )
                    {
                        if ( panelSGLogin.goServerListClose.activeInHierarchy )
                        {
                            panelSGLogin.goServerListClose.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
                        }
                        else if ( panelSGLogin.goNoticeClose.activeInHierarchy )
                        {
                            panelSGLogin.goNoticeClose.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
                        }
                        else
                        {
                            QuitGame();
                        }
                    }
                    else
                    {
                        Logger.LogInfo( "before DoEscapeFunc" );
                        DynScirptBehaviour._intF._NLSW( "_eiyK" );
                        Logger.LogInfo( "after DoEscapeFunc" );
                    }
                }
        }
    



        }
    }

    /// <summary>
    /// Waits reConnectTime seconds of scaled time. If nothing stops it by name first, it closes the
    /// connection and raises flagBackToLogin, which Update handles on a later frame.
    /// </summary>
    IEnumerator HeartbeatTimeout()
    {
        yield return new WaitForSeconds( reConnectTime );
        _8kry._oJkZ.__rN5();
        flagBackToLogin = true;
    }

    /// <summary>
    /// Runs after every Update so network work and timers advance once per frame, after other
    /// scripts have queued their sends. The same delta drives both the connection clock and the
    /// timer clock.
    /// </summary>
    void LateUpdate()
    {
        Dradenia.Network.RPCNetMgr.GetInstance()._m4x0();
        _8kry._oJkZ.SendToService();

        float timeTemp = UpdateRealTimeDelta();
        waittingConnectTime += timeTemp;
		// Check timers
        checkTime += timeTemp;

        if ( timerList.Count > 0 )
		{
            // Walks backwards so RemoveAt does not shift entries that are still to be checked.
            // Timers added by a callback go to the end of the list and are not reached until the
            // next frame.
            for ( int index=timerList.Count-1; index>=0; --index )
			{
				DelayObjectInfo info = timerList[index];
                if ( info.time <= checkTime )
				{
					// A due entry is removed before its call, so it runs at most once. It is
					// dropped without a call when its script is gone or its object is inactive.
					timerList.RemoveAt( index );

                    if ( info.script != null && info.script.gameObject.activeInHierarchy )
					{
                        // The number of stored parameters picks the call shape; zero parameters,
                        // or more than nine, call the function with no arguments.
                        switch ( info.param.Count )
                        {
                            case 1:
                                info.script._NLSW( info.func, info.param[0] );
                                break;
                            case 2:
                                info.script._NLSW( info.func, info.param[0], info.param[1] );
                                break;
                            case 3:
                                info.script._NLSW( info.func, info.param[0], info.param[1], info.param[2] );
                                break;
                            case 4:
                                info.script._NLSW( info.func, info.param[0], info.param[1], info.param[2], info.param[3] );
                                break;
                            case 5:
                                info.script._NLSW( info.func, info.param[0], info.param[1], info.param[2], info.param[3], info.param[4] );
                                break;
                            case 6:
                                info.script._NLSW( info.func, info.param[0], info.param[1], info.param[2], info.param[3], info.param[4], info.param[5] );
                                break;
                            case 7:
                                info.script._NLSW( info.func, info.param[0], info.param[1], info.param[2], info.param[3], info.param[4], info.param[5], info.param[6] );
                                break;
                            case 8:
                                info.script._NLSW( info.func, info.param[0], info.param[1], info.param[2], info.param[3], info.param[4], info.param[5], info.param[6], info.param[7] );
                                break;
                            case 9:
                                info.script._NLSW( info.func, info.param[0], info.param[1], info.param[2], info.param[3], info.param[4], info.param[5], info.param[6], info.param[7], info.param[8] );
                                break;
                            default:
                                info.script._NLSW( info.func );
                                break;
                        }
					}
				}
			}
		}
    }
    /// <summary>
    /// Queues func on the script to run in LateUpdate once checkTime reaches now plus time. With
    /// the default 0 it runs on the next LateUpdate. The other overloads store one to nine
    /// arguments in order, and the delay is always the last argument.
    /// </summary>
    public static void _KqXj( DynScirptBehaviour script, string func, float time = 0 )
	{
        DelayObjectInfo newDelayCommand = new DelayObjectInfo( script, func, time );
		timerList.Add( newDelayCommand );
	}

    public static void _KqXj( DynScirptBehaviour script, string func, object param0, float time )
	{
        DelayObjectInfo newDelayCommand = new DelayObjectInfo( script, func, time );
        newDelayCommand.param.Add( param0 );
        timerList.Add( newDelayCommand );
    }

    public static void _KqXj( DynScirptBehaviour script, string func, object param0, object param1, float time )
	{
        DelayObjectInfo newDelayCommand = new DelayObjectInfo( script, func, time );
        newDelayCommand.param.Add( param0 );
        newDelayCommand.param.Add( param1 );
        timerList.Add( newDelayCommand );
    }

    public static void _KqXj( DynScirptBehaviour script, string func, object param0, object param1, object param2, float time )
	{
        DelayObjectInfo newDelayCommand = new DelayObjectInfo( script, func, time );
        newDelayCommand.param.Add( param0 );
        newDelayCommand.param.Add( param1 );
        newDelayCommand.param.Add( param2 );
        timerList.Add( newDelayCommand );
    }

    public static void _KqXj( DynScirptBehaviour script, string func, object param0, object param1, object param2, object param3, float time )
	{
        DelayObjectInfo newDelayCommand = new DelayObjectInfo( script, func, time );
        newDelayCommand.param.Add( param0 );
        newDelayCommand.param.Add( param1 );
        newDelayCommand.param.Add( param2 );
        newDelayCommand.param.Add( param3 );
        timerList.Add( newDelayCommand );
    }

    public static void _KqXj( DynScirptBehaviour script, string func, object param0, object param1, object param2, object param3, object param4, float time )
	{
        DelayObjectInfo newDelayCommand = new DelayObjectInfo( script, func, time );
        newDelayCommand.param.Add( param0 );
        newDelayCommand.param.Add( param1 );
        newDelayCommand.param.Add( param2 );
        newDelayCommand.param.Add( param3 );
        newDelayCommand.param.Add( param4 );
        timerList.Add( newDelayCommand );
    }

    public static void _KqXj( DynScirptBehaviour script, string func, object param0, object param1, object param2, object param3, object param4, object param5, float time )
	{
        DelayObjectInfo newDelayCommand = new DelayObjectInfo( script, func, time );
        newDelayCommand.param.Add( param0 );
        newDelayCommand.param.Add( param1 );
        newDelayCommand.param.Add( param2 );
        newDelayCommand.param.Add( param3 );
        newDelayCommand.param.Add( param4 );
        newDelayCommand.param.Add( param5 );
        timerList.Add( newDelayCommand );
    }

    public static void _KqXj( DynScirptBehaviour script, string func, object param0, object param1, object param2, object param3, object param4, object param5, object param6, float time )
	{
        DelayObjectInfo newDelayCommand = new DelayObjectInfo( script, func, time );
        newDelayCommand.param.Add( param0 );
        newDelayCommand.param.Add( param1 );
        newDelayCommand.param.Add( param2 );
        newDelayCommand.param.Add( param3 );
        newDelayCommand.param.Add( param4 );
        newDelayCommand.param.Add( param5 );
        newDelayCommand.param.Add( param6 );
        timerList.Add( newDelayCommand );
    }

    public static void _KqXj( DynScirptBehaviour script, string func, object param0, object param1, object param2, object param3, object param4, object param5, object param6, object param7, float time )
	{
        DelayObjectInfo newDelayCommand = new DelayObjectInfo( script, func, time );
        newDelayCommand.param.Add( param0 );
        newDelayCommand.param.Add( param1 );
        newDelayCommand.param.Add( param2 );
        newDelayCommand.param.Add( param3 );
        newDelayCommand.param.Add( param4 );
        newDelayCommand.param.Add( param5 );
        newDelayCommand.param.Add( param6 );
        newDelayCommand.param.Add( param7 );
        timerList.Add( newDelayCommand );
    }

    public static void _KqXj( DynScirptBehaviour script, string func, object param0, object param1, object param2, object param3, object param4, object param5, object param6, object param7, object param8, float time )
    {
        DelayObjectInfo newDelayCommand = new DelayObjectInfo( script, func, time );
        newDelayCommand.param.Add( param0 );
        newDelayCommand.param.Add( param1 );
        newDelayCommand.param.Add( param2 );
        newDelayCommand.param.Add( param3 );
        newDelayCommand.param.Add( param4 );
        newDelayCommand.param.Add( param5 );
        newDelayCommand.param.Add( param6 );
        newDelayCommand.param.Add( param7 );
        newDelayCommand.param.Add( param8 );
        timerList.Add( newDelayCommand );
    }
   
    /// <summary>
    /// Turns bytes into text, skipping a leading UTF-8 byte order mark (EF BB BF). Null gives null,
    /// and input of three bytes or fewer is decoded as it is, so a bare three-byte mark is decoded
    /// rather than skipped.
    /// </summary>
    public static string _5Xxs( byte[] info )
    {
        if ( info == null )
        {
            return null;
        }

        if ( info.Length <= 3 )
        {
            return Encoding.UTF8.GetString( info );
        }

        byte[] newBytes = new byte[3] { 0xEF, 0xBB, 0xBF };
        if ( info[0] == newBytes[0] &&
             info[1] == newBytes[1] &&
             info[2] == newBytes[2] )
        {
            return new UTF8Encoding( false ).GetString( info, 3, info.Length - 3 );
        }
        else
        {
            return Encoding.UTF8.GetString( info );
        }
    }

    /// <summary>
    /// Plays a one-shot clip on the first idle pooled source; when every pooled source is busy it
    /// clones soundSources[0] under the same parent and adds the clone to the pool. When a
    /// BattleField object exists and time is running, pitch follows speed: timeScale 2 gives about
    /// 1.43, and 1.4 gives 1. A clip that cannot be loaded plays nothing.
    /// </summary>
    public static void _S5zZ( string file )
    {
        if ( mbSoundMute )
        {
            return;
        }

        AudioClip ac = ResourceManager._z_sS( file );
        if ( ac != null )
        {
            GameObject battleField = GameObject.Find( "BattleField" );

            // 有空的就用起来,播完了就停
            for ( int i = 0; i < mAudioSources.Count; ++i )
            {
                if ( !mAudioSources[i].isPlaying )
                {
                    mAudioSources[i].clip = ac;
                    if ( battleField != null && Time.timeScale > 0 )
                        mAudioSources[i].pitch = Time.timeScale / 1.4f;
                    else
                        mAudioSources[i].pitch = 1f;
                    mAudioSources[i].Play();
                    return;
                }
            }

            // Instantiating a component clones its whole GameObject and returns the copy of that
            // component.
            AudioSource audio = Object.Instantiate( soundSources[0] ) as AudioSource;

            audio.transform.parent = soundSources[0].transform.parent;
            audio.Stop();
            if ( battleField != null && Time.timeScale > 0 )
                audio.pitch = Time.timeScale / 1.4f;
            else
                audio.pitch = 1f;
            audio.PlayOneShot( ac );
            mAudioSources.Add( audio );
        }
    }

    /// <summary>
    /// A delay of 0 or less plays at once. A positive delay waits in scaled time through
    /// CorPlaySound, and the mute flag is checked again when the sound is actually played.
    /// </summary>
    public static void _S5zZ( string file, float fTime )
    {
        if ( mbSoundMute )
        {
            return;
        }

        if ( fTime <= 0 )
        {
            _S5zZ( file );
        }
        else
        {
            instance.StartCoroutine( instance.CorPlaySound( file, fTime ) );
        }
    }

    IEnumerator CorPlaySound( string sndname, float fTime )
    {
        yield return new WaitForSeconds( fTime );

        Main._S5zZ( sndname );
    }

    /// <summary>
    /// Plays on the shared first sound source by swapping its clip, so it replaces whatever that
    /// source was playing.
    /// </summary>
    public static void _6hD1( string file )
    {
        if ( mbSoundMute )
        {
            return;
        }

        AudioClip ac = ResourceManager._z_sS( file );
        if ( ac != null )
        {
            soundSources[0].clip = ac;
            soundSources[0].Play();
        }
    }

    /// <summary>
    /// A name already in the loop table plays again on its own source. Otherwise an idle loop
    /// source is taken over and moved to the new name, or a looping clone of soundSources[0] is
    /// made.
    /// </summary>
    public static void _UxYc( string sndname )
    {
        if ( mbSoundMute )
        {
            return;
        }

        if ( mAudioLoopSources.ContainsKey( sndname ) )
        {
            mAudioLoopSources[sndname].Play();
            return;
        }

        AudioClip ac = ResourceManager._z_sS( sndname );
        if ( ac != null )
        {
            // 找个空的用起来
            foreach ( var source in mAudioLoopSources.Values )
            {
                if ( source != null && !source.isPlaying )
                {
                    source.clip = ac;
                    source.Play();
                    // The old key is removed and the loop breaks at once, and the outer loop
                    // returns right after the Add, so neither enumerator moves on after the
                    // dictionary changes; moving on would throw InvalidOperationException.
                    foreach ( var pair in mAudioLoopSources )
                    {
                        if ( pair.Value == source )
                        {
                            mAudioLoopSources.Remove( pair.Key );
                            break;
                        }
                    }
                    mAudioLoopSources.Add( sndname, source );
                    return;
                }
            }

            AudioSource audio = Object.Instantiate( soundSources[0] ) as AudioSource;
            audio.transform.parent = soundSources[0].transform.parent;
            audio.Stop();
            audio.loop = true;
            audio.clip = ac;
            audio.Play();
            mAudioLoopSources.Add( sndname, audio );
        }
    }

    /// <summary>
    /// Removes the named loop and destroys the GameObject of its source; an unknown name does
    /// nothing.
    /// </summary>
    public static void _5yHs( string sndname )
    {
        if ( mAudioLoopSources.ContainsKey( sndname ) )
        {
            AudioSource temp = mAudioLoopSources[sndname];
            mAudioLoopSources.Remove( sndname );

            if ( temp != null && temp.gameObject != null )
            {
                Object.Destroy( temp.gameObject );
            }
        }
    }

    /// <summary>
    /// Under a day it gives HH:MM:SS; from 24 hours up it gives only whole days, rounded up, plus
    /// the localized day word. For example, 3725 gives "01:02:05", and 90000 seconds, which is 25
    /// hours, gives "2" and the day word.
    /// </summary>
    public static string __aJF( uint seconds )
    {
        uint remain = seconds;
        uint hour = remain / 60 / 60;
        if ( hour >= 24 )
        {
            int days = Mathf.CeilToInt( (float)hour / 24 );
            return days.ToString() + _8kry._mIjp( "MSG_DAY" );
        }
        remain = remain - hour * 60 * 60;
        uint minute = remain / 60;
        remain = remain - minute * 60;
        return hour.ToString( "D2" ) + ":" + minute.ToString( "D2" ) + ":" + remain.ToString( "D2" );
    }

    /// <summary>
    /// Gives days plus HH:MM:SS once 24 hours are reached. For 90061: hour = 25, days = 1, hour
    /// becomes 1, and 90061 - 25*3600 = 61 leaves minute 1 and second 1, so the result is "1", the
    /// day word, then "01:01:01". Below a day it matches _LWln.
    /// </summary>
    public static string _yIRD( uint seconds )
    {
        int days = 0;
        uint remain = seconds;

        uint hour = remain / 60 / 60;
        if ( hour >= 24 )
        {
            days = (int)hour / 24;
            hour = hour - (uint)( days * 24 );
            remain = remain - ( hour + (uint)( days * 24 ) ) * 3600;
            uint minute = remain / 60;
            remain = remain - minute * 60;
            return days.ToString() + _8kry._mIjp( "MSG_DAY" ) + string.Empty + hour.ToString( "D2" ) + ":" + minute.ToString( "D2" ) + ":" + remain.ToString( "D2" );
        }
        else
        {
            remain = remain - hour * 60 * 60;
            uint minute = remain / 60;
            remain = remain - minute * 60;
            return hour.ToString( "D2" ) + ":" + minute.ToString( "D2" ) + ":" + remain.ToString( "D2" );
        }
    }

    /// <summary>
    /// Hours are not wrapped at 24, so 90061 gives "25:01:01".
    /// </summary>
    public static string _LWln( uint seconds )
    {
        uint remain = seconds;
        uint hour = remain / 60 / 60;
        remain = remain - hour * 60 * 60;
        uint minute = remain / 60;
        remain = remain - minute * 60;

        return hour.ToString( "D2" ) + ":" + minute.ToString( "D2" ) + ":" + remain.ToString( "D2" );
    }
    
    /// <summary>
    /// Minutes are not wrapped at 60, so 3725 gives "62:05".
    /// </summary>
    public static string _vyhZ( uint seconds )
    {
        uint minute = seconds / 60;
        seconds = seconds - minute * 60;
        return minute.ToString( "D2" ) + ":" + seconds.ToString( "D2" );
    }

    /// <summary>
    /// Joins the items with a comma after each one, including the last; an empty list gives an
    /// empty string.
    /// </summary>
    public static string _aYS2<T>( List<T> data )
    {
        string s = string.Empty;
        foreach ( var pair in data )
        {
            s += pair + ",";
        }
        return s;
    }

    /// <summary>
    /// Writes each entry as "(key,value)" with no separator between entries.
    /// </summary>
    public static string _aYS2<T, U>( Dictionary<T, U> data )
    {
        string s = string.Empty;
        foreach ( var pair in data )
        {
            s += "("+pair.Key;
            s += "," + pair.Value +")";
        }

        return s;
    }

    /// <summary>
    /// BinaryFormatter round trip; the object graph must be serializable or Serialize throws, and
    /// null maps to null in both directions.
    /// </summary>
    public static byte[] _Vmfc( object obj )
    {
        if ( obj == null )
            return null;

        MemoryStream memoryStream = new MemoryStream();
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        bf.Serialize( memoryStream, obj );
        memoryStream.Position = 0;
        byte[] read = new byte[memoryStream.Length];
        memoryStream.Read( read, 0, read.Length );
        memoryStream.Close();
        return read;
    }

    public static object _2Snv( byte[] data )
    {
        object obj = null;

        if ( data == null )
            return obj;

        MemoryStream memoryStream = new MemoryStream( data );
        memoryStream.Position = 0;
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        obj = bf.Deserialize( memoryStream );
        memoryStream.Close();
        return obj;
    }

    /// <summary>
    /// Gives the position of iFrom expressed in the local space of iTo's parent; both objects must
    /// have a parent.
    /// </summary>
    public static Vector3 _9Ay2( GameObject iFrom, GameObject iTo )
    {
        Vector3 worldPos = iFrom.transform.parent.TransformPoint( iFrom.transform.localPosition );
        return iTo.transform.parent.InverseTransformPoint( worldPos );
    }

    /// <summary>
    /// Activates go and plays forward every UITweener in the chosen group, on children too,
    /// including inactive ones, by default. With resetOnPlay each tween is reset before playing. A
    /// null object is ignored.
    /// </summary>
    public static void _V6tk( GameObject go, int group = 0, bool includeChildren = true, bool includeInactive = true, bool resetOnPlay = false )
    {
        if ( go == null )
        {
            return;
        }

        if ( !NGUITools.GetActive( go ) )
        {
            NGUITools.SetActive( go, true );
        }

        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>( includeInactive ) : go.GetComponents<UITweener>();
        bool isActive = false;

        for ( int n = 0, i = tweens.Length; n < i; ++n )
        {
            UITweener tween = tweens[n];

            if ( tween.tweenGroup == group )
            {
                if ( !isActive && !NGUITools.GetActive( go ) )
                {
                    isActive = true;
                    NGUITools.SetActive( go, true );
                }

                if ( resetOnPlay )
                {
                    tween.Reset();
                }

                tween.Play( true );
            }
        }
    }

    public static string _ijOr( string label )
    {
        return NGUITools.StripSymbols(label);
    }

    /// <summary>
    /// True only when a colon appears after the first character, so "atlas:icon" is true and
    /// ":icon" and "icon" are false.
    /// </summary>
    public static bool _0cXZ( string icon )
    {
        return icon.LastIndexOf( ":" ) > 0;
    }

    /// <summary>
    /// Counts the characters that would be shown: character 15 starts a hidden run, 16 ends it, and
    /// other control characters up to 26 are skipped. For "a\x0Fbc\x10d" only a and d count, giving
    /// 2.
    /// </summary>
    public static int __qE8( string text )
    {
        int visible = 0;
        bool hasSymbol = false;

        for ( int i = 0; i < text.Length; ++i )
        {
            if ( text[i] == 15 )
            {
                hasSymbol = true;
                continue;
            }
            else if ( text[i] == 16 )
            {
                hasSymbol = false;
                continue;
            }
            else if ( text[i] <= 26 || hasSymbol )
            {
                continue;
            }
            ++visible;
        }

        return visible;
    }

    /// <summary>
    /// Drops alpha and formats the color as an NGUI-style "[RRGGBB]" tag; pure red gives
    /// "[FF0000]".
    /// </summary>
    public static string _SniL( Color color )
	{
		Color32 c = color;
        return string.Format( "[{0:X2}{1:X2}{2:X2}]", c.r, c.g, c.b );
	}

    /// <summary>
    /// Mouse x from screen center, scaled to the 960-wide reference; on a 1920-wide screen scaleW
    /// is 2, so x = 1440 gives (1440 - 960) / 2 = 240.
    /// </summary>
    public static float _JK6J()
    {
        return ( Input.mousePosition.x - Screen.width / 2 ) / scaleW;
    }

    public static float _iSMd()
    {
        return ( Input.mousePosition.y - Screen.height / 2 ) / scaleH;
    }

    /// <summary>
    /// Adds two TweenScale components: the first grows from 0.1 to 1.1 over duration, and the
    /// second starts after that as its delay and settles to 1 over halfduration. Each call adds two
    /// more components.
    /// </summary>
    public static void _0Udr( GameObject obj, float duration, float halfduration )
    {
		var scaleIn = obj.AddComponent<TweenScale>();
		scaleIn.method = UITweener.Method.EaseIn;
		scaleIn.duration = duration;
		scaleIn.from = new Vector3( 0.1f, 0.1f, 1f );
		scaleIn.to = new Vector3( 1.1f, 1.1f, 1f );
		scaleIn.Reset();
		scaleIn.Play( true );

		var scaleOut = obj.AddComponent<TweenScale>();
		scaleOut.method = UITweener.Method.EaseOut;
		scaleOut.delay = duration;
		scaleOut.duration = halfduration;
		scaleOut.from = new Vector3( 1.1f, 1.1f, 1f );
		scaleOut.to = new Vector3( 1f, 1f, 1f );
		scaleOut.Play( true );
    }

    /// <summary>
    /// Blocks clicks for 0.4 seconds by clearing _1AKF and restarting EnableClickAfter. It is
    /// skipped when time is paused, because the scaled wait would never end and the flag would stay
    /// false.
    /// </summary>
    public static void _EEGN()
    {
        if ( Time.timeScale > 0.00001f )
        {
            _1AKF = false;
            instance.StopCoroutine("EnableClickAfter");
			instance.StartCoroutine( "EnableClickAfter", 0.4f );
        }
    }

    IEnumerator EnableClickAfter( float iTime )
    {
		yield return new WaitForSeconds( iTime );
        _1AKF = true;
    }

    /// <summary>
    /// Restarts a one-second coroutine that only writes a log line.
    /// </summary>
    public static void _L8Nw()
    {
        instance.StopCoroutine( "_ctYo" );
        instance.StartCoroutine( "_ctYo" );
    }

    IEnumerator _ctYo()
    {
        yield return new WaitForSeconds( 1.0f );
        Logger.LogWarning( "_ctYo" );
    }

    /// <summary>
    /// True when no asset unload is pending or running.
    /// </summary>
    public static bool aee
    {
        get
        {
            return _mhdw == null;
        }
    }

    [System.Reflection.Obfuscation( Exclude=true )]
    void OnMemoryWarning()
    {
        Logger.LogWarning( "OnMemoryWarning" );
    }

    /// <summary>
    /// Starts an unload unless one is already pending; both overloads share
    /// UnloadUnusedAssetsAfter.
    /// </summary>
    public static void UnloadUnusedAssets()
    {
        if ( _mhdw != null )
            return;

        instance.StartCoroutine( "UnloadUnusedAssetsAfter", 0f );
    }

    public static void UnloadUnusedAssets( float delayTime )
    {
        if ( _mhdw != null )
            return;

        instance.StartCoroutine( "UnloadUnusedAssetsAfter", delayTime );
    }

    /// <summary>
    /// With a positive delay a placeholder AsyncOperation marks the unload as busy while it waits,
    /// so other calls during that time return early. The field is then replaced by the real
    /// operation, polled each frame and cleared when done. With no delay it waits one frame
    /// instead.
    /// </summary>
    IEnumerator UnloadUnusedAssetsAfter( float delay )
    {
        if ( _mhdw != null )
            yield break;

        Logger.LogInfo( "UnloadUnusedAssetsAfter:start" );

        if ( delay > 0 )
        {
            _mhdw = new AsyncOperation();
            yield return new WaitForSeconds( delay );
        }
        else
        {
            yield return null;
        }

        _mhdw = Resources.UnloadUnusedAssets();

        while ( _mhdw != null && !_mhdw.isDone )
        {
            yield return null;
        }

        _mhdw = null;
        Logger.LogInfo( "UnloadUnusedAssetsAfter:end" );
    }

    public static void _fdgm()
    {
        System.GC.Collect();
    }

    /// <summary>
    /// Runs func on the script after a scaled-time wait, unlike the timerList path, and only if the
    /// script still exists and its object is active. In every overload the trailing float is the
    /// delay, whatever its parameter name, and the object arguments keep their order.
    /// </summary>
    public void _M7Ww( DynScirptBehaviour script, string func, float param )
    {
        StartCoroutine( CorDelayCall( script, func, param ) );
    }

    IEnumerator CorDelayCall( DynScirptBehaviour script, string func, float param )
    {
        yield return new WaitForSeconds( param );

        if ( script != null && script.gameObject.activeInHierarchy )
        {
            script._NLSW( func );
        }
    }

    public void _M7Ww( DynScirptBehaviour script, string func, object param0, float param1 )
    {
        instance.StartCoroutine( CorDelayCall( script, func, param0, param1 ) );
    }

    IEnumerator CorDelayCall( DynScirptBehaviour script, string func, object param0, float param1 )
    {
        yield return new WaitForSeconds( param1 );

        if ( script != null && script.gameObject.activeInHierarchy )
        {
            script._NLSW( func, param0 );
        }
    }

    public void _M7Ww( DynScirptBehaviour script, string func, object param0, object param2, float param1 )
    {
        instance.StartCoroutine( CorDelayCall( script, func, param0, param2, param1 ) );
    }

    IEnumerator CorDelayCall( DynScirptBehaviour script, string func, object param0, object param1, float param2 )
    {
        yield return new WaitForSeconds( param2 );

        if ( script != null && script.gameObject.activeInHierarchy )
        {
            script._NLSW( func, param0, param1 );
        }
    }

    public void _M7Ww( DynScirptBehaviour script, string func, object param0, object param2, object param3, float param1 )
    {
        instance.StartCoroutine( CorDelayCall( script, func, param0, param2, param3, param1 ) );
    }

    IEnumerator CorDelayCall( DynScirptBehaviour script, string func, object param0, object param1, object param2, float param3 )
    {
        yield return new WaitForSeconds( param3 );

        if ( script != null && script.gameObject.activeInHierarchy )
        {
            script._NLSW( func, param0, param1, param2 );
        }
    }

    public void _M7Ww( DynScirptBehaviour script, string func, object param0, object param2, object param3, object param4, float param1 )
    {
        instance.StartCoroutine( CorDelayCall( script, func, param0, param2, param3, param4, param1 ) );
    }

    IEnumerator CorDelayCall( DynScirptBehaviour script, string func, object param0, object param1, object param2, object param3, float param4 )
    {
        yield return new WaitForSeconds( param4 );

        if ( script != null && script.gameObject.activeInHierarchy )
        {
            script._NLSW( func, param0, param1, param2, param3 );
        }
    }

    public void _M7Ww( DynScirptBehaviour script, string func, object param0, object param2, object param3, object param4, object param5, float param1 )
    {
        instance.StartCoroutine( CorDelayCall( script, func, param0, param2, param3, param4, param5, param1 ) );
    }

    IEnumerator CorDelayCall( DynScirptBehaviour script, string func, object param0, object param1, object param2, object param3, object param4, float param5 )
    {
        yield return new WaitForSeconds( param5 );

        if ( script != null && script.gameObject.activeInHierarchy )
        {
            script._NLSW( func, param0, param1, param2, param3, param4 );
        }
    }

    public void _M7Ww( DynScirptBehaviour script, string func, object param0, object param2, object param3, object param4, object param5, object param6, float param1 )
    {
        instance.StartCoroutine( CorDelayCall( script, func, param0, param2, param3, param4, param5, param6, param1 ) );
    }

    IEnumerator CorDelayCall( DynScirptBehaviour script, string func, object param0, object param1, object param2, object param3, object param4, object param5, float param6 )
    {
        yield return new WaitForSeconds( param6 );

        if ( script != null && script.gameObject.activeInHierarchy )
        {
            script._NLSW( func, param0, param1, param2, param3, param4, param5 );
        }
    }

    public void _M7Ww( DynScirptBehaviour script, string func, object param0, object param2, object param3, object param4, object param5, object param6, object param7, float param1 )
    {
        instance.StartCoroutine( CorDelayCall( script, func, param0, param2, param3, param4, param5, param6, param7, param1 ) );
    }

    IEnumerator CorDelayCall( DynScirptBehaviour script, string func, object param0, object param1, object param2, object param3, object param4, object param5, object param6, float param7 )
    {
        yield return new WaitForSeconds( param7 );

        if ( script != null && script.gameObject.activeInHierarchy )
        {
            script._NLSW( func, param0, param1, param2, param3, param4, param5, param6 );
        }
    }

    public void _M7Ww( DynScirptBehaviour script, string func, object param0, object param2, object param3, object param4, object param5, object param6, object param7, object param8, float param1 )
    {
        instance.StartCoroutine( CorDelayCall( script, func, param0, param2, param3, param4, param5, param6, param7, param8, param1 ) );
    }

    IEnumerator CorDelayCall( DynScirptBehaviour script, string func, object param0, object param1, object param2, object param3, object param4, object param5, object param6, object param7, float param8 )
    {
        yield return new WaitForSeconds( param8 );

        if ( script != null && script.gameObject.activeInHierarchy )
        {
            script._NLSW( func, param0, param1, param2, param3, param4, param5, param6, param7 );
        }
    }

    public void _M7Ww( DynScirptBehaviour script, string func, object param0, object param2, object param3, object param4, object param5, object param6, object param7, object param8, object param9, float param1 )
    {
        instance.StartCoroutine( CorDelayCall( script, func, param0, param2, param3, param4, param5, param6, param7, param8, param9, param1 ) );
    }

    IEnumerator CorDelayCall( DynScirptBehaviour script, string func, object param0, object param1, object param2, object param3, object param4, object param5, object param6, object param7, object param8, float param9 )
    {
        yield return new WaitForSeconds( param9 );

        if ( script != null && script.gameObject.activeInHierarchy )
        {
            script._NLSW( func, param0, param1, param2, param3, param4, param5, param6, param7, param8 );
        }
    }

#region - VisitServer -
    public void _Yxp3( Dradenia.Network.NetGroup netGroup )
    {
        StartCoroutine(CorHandleChat(netGroup));
    }

    /// <summary>
    /// Waits, checking every 0.5 seconds, until the shared dynamic script _intF exists. It then
    /// parses the JSON of each SGChat child and passes the resulting table to CB_SendChat. Children
    /// that are not SGChat, or whose JSON is not an object, are skipped.
    /// </summary>
    IEnumerator CorHandleChat( Dradenia.Network.NetGroup netGroup )
    {
        while ( DynScirptBehaviour._intF == null )
        {
            yield return new WaitForSeconds( 0.5f );
        }

        for ( int i=0; i<netGroup.GetCount(); ++i )
        {
            SGChat chat = netGroup.GetChild( i ) as SGChat;
            if ( chat != null )
            {
                Logger.LogInfo("json=" + chat.json);
                var args = JsonParser._SqaK( chat.json ) as Hashtable;
                if ( args != null )
                {
                    DynScirptBehaviour._intF._NLSW( "CB_SendChat", args );
                }
            }
        }
    }

    /// <summary>
    /// Calls _asYv on _8kry after delay seconds of scaled time; the three methods after this one
    /// delay other _8kry calls the same way.
    /// </summary>
    public void _rkEz( string playername, int msgtype, float delay )
    {
        StartCoroutine(CorSysMsg(playername, msgtype, delay));
    }

    IEnumerator CorSysMsg( string playername, int msgtype, float delay )
    {
        yield return new WaitForSeconds(delay);
        _8kry._asYv(playername, msgtype);
    }

    public void _fCUz( string playername, float del, float delay )
    {
        StartCoroutine(CorSysMsgDel(playername, del, delay));
    }

    IEnumerator CorSysMsgDel(string playername, float del, float delay) {
        yield return new WaitForSeconds(delay);
        _8kry._WMjQ(playername, del);
    }

    public void _UGvp( string playername, string itemTemplateId, float delay )
    {
        StartCoroutine(CorSysMsgItem(playername, itemTemplateId, delay));
    }

    IEnumerator CorSysMsgItem(string playername, string itemTemplateId, float delay) {
        yield return new WaitForSeconds(delay);
        _8kry._BZDG(playername, itemTemplateId);
    }

    public void _ZvM4(string playername, object obj, float delay)
    {
        StartCoroutine(CorSetObject(playername, obj, delay));
    }

    IEnumerator CorSetObject(string playername, object obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        _8kry._46Qc(playername, obj);
    }

    /// <summary>
    /// The last list element must be the target script. It is removed from the caller's list before
    /// the rest is passed on, and an empty list throws. When the last element is not a script, the
    /// list is left unchanged.
    /// </summary>
    [System.Reflection.Obfuscation( Exclude=true )]
    public void _mxel( List<System.Object> param )
    {
        DynScirptBehaviour script = param[param.Count - 1] as DynScirptBehaviour;
        if ( script != null && script.gameObject != null )
        {
            param.RemoveAt(param.Count - 1);
            script._mxel( param );
        }
    }
#endregion - VisitServer - 

    public static void _617O( string url, DynScirptBehaviour scriptbh = null, string funcname = "" )
    {
        instance.StartCoroutine( instance.CorHttpGet( url, scriptbh, funcname ) );
    }

    IEnumerator CorHttpGet( string url, DynScirptBehaviour script, string funcName )
    {
        WWW www = new WWW( url );
        yield return www;
        if ( script != null && !string.IsNullOrEmpty( funcName ) )
        {
            script._NLSW( funcName, www );
        }
    }

    /// <summary>
    /// POST form of _617O with the same callback rule.
    /// </summary>
    public static void _R5pr( string url, WWWForm form, DynScirptBehaviour scriptbh = null, string funcname = "" )
    {
        instance.StartCoroutine( instance.CorHttpPost( url, form, scriptbh, funcname ) );
    }
    
    IEnumerator CorHttpPost( string url, WWWForm form, DynScirptBehaviour script, string funcName )
    {
        WWW www = new WWW( url, form );
        yield return www;
        if ( script != null && !string.IsNullOrEmpty( funcName ) )
        {
            script._NLSW( funcName, www );
        }
    }

    public static void _g2jz( bool bSelf )
    {
    }

    /// <summary>
    /// Sums the first five UTF-8 bytes of text, weighted 10000, 1000, 100, 10 and 1. "AB" gives
    /// 65*10000 + 66*1000 = 716000; text longer than five bytes ignores the rest.
    /// </summary>
    public static int _3g9u( string text )
    {
        byte[] bytes = Encoding.UTF8.GetBytes( text );
        int result = 0;
        for ( int i = 0; i < 5 && i < bytes.Length; i++ )
        {
            result += bytes[i] * digitWeights[i];
        }
        return result;
    }

    /// <summary>
    /// Receives the native success callback as JSON; the success flag is set only when the selector
    /// is exactly "bindDeviceToken:", and JSON that does not parse is logged and ignored.
    /// </summary>
    [System.Reflection.Obfuscation( Exclude=true )]
    void OnMiPushRequestSucc( string jsonData )
    {
        Hashtable args = JsonParser._SqaK( jsonData ) as Hashtable;
        if ( args == null )
        {
            Logger.LogWarning( "Unable to parse Json string:" + jsonData );
            return;
        }

        string selector = (string)args["selector"];
        Logger.LogWarning( "selector:" + selector );
        if ( selector != null && selector.CompareTo( "bindDeviceToken:" ) == 0 )
        {
            isMiPushSuccess = true;
        }
    }

    /// <summary>
    /// Any error callback clears the success flag.
    /// </summary>
    [System.Reflection.Obfuscation( Exclude=true )]
    void OnMiPushRequestErr( string jsonData )
    {
        isMiPushSuccess = false;
        Logger.LogWarning( "MiPushRequestErr:" + jsonData );
    }

    /// <summary>
    /// One pending timer entry: due time on the checkTime clock, target script, function name and
    /// up to nine ordered arguments.
    /// </summary>
    public class DelayObjectInfo
    {
        public float time;
        public DynScirptBehaviour script;
        public string func;
        public List<object> param;

        public DelayObjectInfo( DynScirptBehaviour script, string func, float delay )
        {
            // Due time is the current timer clock plus the delay, so a delay of 3 set when
            // checkTime is 10 fires on the first LateUpdate where checkTime reaches 13.
            time = Main.checkTime + delay;
            this.script = script;
            this.func = func;
            param = new List<object>();
        }
    }
}
