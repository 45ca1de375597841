/*
 * Drives the progress bar and rotating tips of the download-and-loading screen with a state
 * machine in Update. Download shows bytes received against the total size. The other states ease a
 * shown value, _currentProgress, toward a target, _fStep, that callers raise through
 * loadingStepIn, and use it for the first nine tenths of the bar. LoadMainMenu starts the additive
 * load of the MainMenu scene, whose progress fills the last tenth. Once the shown value reaches
 * 0.985 and several readiness checks pass, AllDone removes the login roots and notifies the
 * scripted layer.
 */
using UnityEngine;
using System.Text;

public partial class PanelDownloadAndLoading : MonoBehaviour
{

    /// <summary>
    /// Stages of the screen, each handled by its own case in Update.
    /// </summary>
    private enum State:byte
    {
        Start = 0,
        Download = 1,
        Loading = 2,
        LoadingCS = 3,
        Connecting = 4,
        loadingMainMenu = 5,
        Done = 6,
        AllDone = 7,
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel tips;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel downloadOrLoading;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UITexture texBg;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel loadingOrDownloading;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UIScrollBar bar;

    /// <summary>
    /// Seconds between tip changes.
    /// </summary>
    private const float _fRandomRate = 3.0f;

    private const float _fSpeedRate = 0.01f;

    private const float _fSpeedRateLoading = 0.02f;

    #region 变量
    private int downloadSize = 0;
    private int downloaded = 0;

    private float _fRandom = 0.0f;

    private float _currentProgress = 0.0f;

    /// <summary>
    /// Adds rather than sets: two calls with 0.3 give 0.6, and the total is capped at 1.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public float loadingStepIn
    {
        set
        {
            _fStep += value;
            if (_fStep > 1.0f)
                _fStep = 1.0f;
        }
    }
    
    private float _fStep = 0.0f;
    
    private AsyncOperation _aloadLevel;
    
    private State _eState = State.Start;
    
    private WWW _w;

    private PanelSGLogin.AssetContent _myContent;

    private float oneCount = 0.0f;

    private bool sentFinal = false;

    private static string loadingInfo = string.Empty;

    public static bool waittingDataSynFromServer = true;

    /// <summary>
    /// Writes straight to the bar size, in the range 0 to 1.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    private float percent
    {
        set
        {
            bar.barSize = value;
        }
    }

    private const float _fPosY = -210f;

    private const float _fPosX = 510f;
    #endregion

    /// <summary>
    /// Picks tip index 0 or 1, different from the one used last time, trying at most 100 times.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(prepare());
        int idx;
        int c = 100;
        do
        {
            idx = UnityEngine.Random.Range(0, 2);
            if(idx != PanelSGLoading.lastRandomIndex)
            {
                PanelSGLoading.lastRandomIndex = idx;
                break;
            }
            c--;
        } while (c > 0);
    }
    
    public void Reset()
    {
        downloadSize = 0;
        downloaded = 0;
        _fRandom = 0.0f;
        _currentProgress = 0.0f;
        _fStep = 0.0f;
        _aloadLevel = null;
        sentFinal = false;
        _w = null;
        _myContent = null;
        _eState = State.Start;
        Logger.LogWarning("state=" + _eState.ToString());
        // Also stops the prepare coroutine started in OnEnable. _fRandom is now 0, so the next
        // Update shows a new tip at once.
        StopAllCoroutines();
    }

    /// <summary>
    /// Adds to each input byte the key byte at the same position modulo the key length, wrapping
    /// past 255; with a 3-byte key, byte 4 uses key byte 1. The key is the UTF-8 text of the number
    /// that Main._8kry._KQ0G returns for "Num", and the output has the input's length.
    /// </summary>
    private byte[] MD5(byte[] In)
    {
        byte[] md5 = System.Text.Encoding.UTF8.GetBytes(Main._8kry._KQ0G("Num", 407345363).ToString()); 
        int dataLen = In.Length;
        int md5Len = md5.Length;
        byte[] ret = new byte[dataLen];
        for (int i = 0; i < dataLen; i++)
        {
            ret[i] = (byte)(In[i] + md5[i % md5Len]);
        }
        return ret;
    }

    private void Update()
    {
        _fRandom -= Time.deltaTime;
        if (_fRandom < 0.0f)
        {
            _fRandom = _fRandomRate;
            // Tip keys run from "MSG_LOADING_TIPS0" to "MSG_LOADING_TIPS18", because the upper
            // bound of the int Range is excluded.
            tips.text = Main._8kry._mIjp("MSG_LOADING_TIPS" + UnityEngine.Random.Range(0,19));
        }
        switch (_eState)
        {
            case State.Download:
                if (_w != null)
                {
                    // Byte counts are turned into MB; e.g. 2097152 bytes done plus half of a
                    // 1048576-byte file gives 2.5 MB, which against 10 MB shows 25%.
                    float cela = ((downloaded + _w.progress*_myContent.size)/1048576f);
                    float cela2 = downloadSize/1048576f;
                    float progress = Mathf.Clamp01(cela / cela2);
                    percent = progress;
                    downloadOrLoading.text = string.Format("{0:F2}MB/{1:F2}MB\n{2}%",cela,cela2,(int)(progress*100f));
                }
                break;
            case State.Loading:
            case State.LoadingCS:
                if (_currentProgress < _fStep)
                {
                    // Frames under 1/300 s use deltaTime × 0.01/6 as the step factor, slower ones
                    // a fixed 0.0033333332; only 90% of the value is shown.
                    _currentProgress = Mathf.Lerp(_currentProgress, _fStep,
                                                  (Time.deltaTime < 0.0033333332f) ? Time.deltaTime * _fSpeedRate/6f : 0.0033333332f);
                    float progress = Mathf.Clamp01(_currentProgress * 0.9f);
                    percent = progress;
                    downloadOrLoading.text = (progress * 100f).ToString("F1") + "%";
                }
                break;
            case State.Start:
            case State.Connecting:
                // Unlike the Loading case, the label is refreshed even when the shown value has
                // reached its target.
                if (_currentProgress <= _fStep)
                {
                    if(_currentProgress < _fStep)
                        _currentProgress = Mathf.Lerp(_currentProgress, _fStep,
                                                      (Time.deltaTime < _fSpeedRate) ? Time.deltaTime * _fSpeedRate/3f : _fSpeedRate);
                    float progress = Mathf.Clamp01(_currentProgress * 0.9f);
                    percent = progress;
                    downloadOrLoading.text = (progress * 100f).ToString("F1") + "%";
                }
                break;
            case State.loadingMainMenu:
                if (_currentProgress <= _fStep)
                    _currentProgress = Mathf.Lerp(_currentProgress, _fStep,
                                                  (Time.deltaTime < _fSpeedRateLoading) ? Time.deltaTime * _fSpeedRateLoading : _fSpeedRateLoading);
                if (_aloadLevel != null)
                {
                    // Not clamped here: a shown value of 1 with the scene half loaded gives 0.95.
                    float progress = _currentProgress * 0.9f + _aloadLevel.progress * 0.1f;
                    percent = progress;
                    downloadOrLoading.text = (progress * 100f).ToString("F1") + "%";
                    // sentFinal is shared with the Done case, so "OnEnterMainSence" is sent once
                    // across both.
                    if ((_aloadLevel.isDone) && !sentFinal && Main._8kry._KQ0G("KaiFuDataInitFinish", 0) > 0)
                    {
                        sentFinal = true;
                        DynScirptBehaviour._intF._NLSW("OnEnterMainSence");
                    }
                }
                break;
            case State.Done:
                if (_currentProgress <= _fStep)
                {
                    // Eases ten times faster than the loadingMainMenu case.
                    _currentProgress = Mathf.Lerp(_currentProgress, _fStep,
                                                  (Time.deltaTime < _fSpeedRateLoading) ? Time.deltaTime * _fSpeedRateLoading * 10f : _fSpeedRateLoading * 10f);
                    if(_currentProgress >= 0.985f && Main._8kry._401g("Account", null) != null && UIManager.instance != null && UIManager.instance.texMap != null && UIManager.instance.texMap.gameObject.activeSelf && Main._8kry._KQ0G("KaiFuDataInitFinish", 0)>0)
                    {
                        Logger.LogWarning("loading alldone");
                        _eState = State.AllDone;
                        Logger.LogWarning("state=" + _eState.ToString());
                    }
                    if (_aloadLevel != null)
                    {
                        float progress = Mathf.Clamp01(_currentProgress * 0.9f + _aloadLevel.progress * 0.1f);
                        percent = progress;
                        downloadOrLoading.text = (progress * 100f).ToString("F1") + "%";
                        if ((_aloadLevel.isDone) && !sentFinal)
                        {
                            sentFinal = true;
                            DynScirptBehaviour._intF._NLSW("OnEnterMainSence", _fSpeedRate);
                        }
                    }
                    else
                    {
                        // With no scene load running, its tenth counts as already full.
                        float progress = Mathf.Clamp01(_currentProgress * 0.9f + 0.1f);
                        percent = progress;
                        downloadOrLoading.text = (progress * 100f).ToString("F1") + "%";
                    }
                }
                break;
            case State.AllDone:
                // State stays AllDone, so this case runs again on every later frame while the
                // component is enabled; later finds then return null.
                GameObject goLoading = GameObject.Find("LoginUIRoot");
                if (goLoading != null)
                {
                    goLoading.SetActive(false);
                    GameObject.Destroy(goLoading);
                }
                GameObject goBg = GameObject.Find("BackgroundRoot");
                if (goBg != null)
                {
                    GameObject.Destroy(goBg);
                }
                Main.panelSGLogin = null;
                Main._8kry._asYv("noZhiYin", 0);
                DynScirptBehaviour._intF._NLSW("OnEnterMainSenceFinal");
                break;
        }

    }

    public void LoadMainMenu()
    {
        _eState = State.loadingMainMenu;
        Logger.LogWarning("state=" + _eState.ToString());
        // The additive load keeps the current scene and its loading screen in place.
        _aloadLevel = Application.LoadLevelAdditiveAsync("MainMenu");
    }
    
    public void OnDisable()
    {
        // Plays the normal background music only if a music control object exists.
        if(Main.gMusicControl)
        {
            Main.gMusicControl.PlayNormalBGM();
        }
    }
}
