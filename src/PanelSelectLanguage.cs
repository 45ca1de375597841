/*
 * Shows a language picker over the login screen. NewInstance loads and places the prefab. Each
 * button stores its code under SelectLanguage, fades the panel out over 0.3 seconds, destroys it,
 * and asks the login panel to run its server state check by name.
 */
using UnityEngine;
using System.Reflection;

public class PanelSelectLanguage : MonoBehaviour {

    /// <summary>
    /// Stops a second click during the fade from saving again or starting a second check.
    /// </summary>
    bool _bConfirmed = false;

    [ObfuscationAttribute(Exclude = true)]
    public void OnClickHK()
    {
        if(_bConfirmed)
        {
            return;
        }

        PlayerPrefs.SetString("SelectLanguage", "hk");
        PlayerPrefs.Save();
        _bConfirmed = true;

        TweenAlpha.Begin(this.gameObject, 0.3f, 0).method = UITweener.Method.EaseOut;
        Destroy(this.gameObject, 0.3f);

        if(Main.panelSGLogin != null)
        {
            Main.panelSGLogin.StartCoroutine("CorCheckServerState");
        }
    }

    [ObfuscationAttribute(Exclude = true)]
    public void OnClickTW()
    {
        if (_bConfirmed)
        {
            return;
        }

        PlayerPrefs.SetString("SelectLanguage", "tw");
        PlayerPrefs.Save();
        _bConfirmed = true;

        TweenAlpha.Begin(this.gameObject, 0.3f, 0).method = UITweener.Method.EaseOut;
        Destroy(this.gameObject, 0.3f);

        if (Main.panelSGLogin != null)
        {
            Main.panelSGLogin.StartCoroutine("CorCheckServerState");
        }
    }

    [ObfuscationAttribute(Exclude = true)]
    public static void NewInstance()
    {
        GameObject thisObj = Instantiate(Resources.Load("Prefab/UI/PanelSelectLanguage") as GameObject, new Vector3(0, 0, 5), Quaternion.identity) as GameObject;
        // This needs Main.panelSGLogin to have been set by its Awake. Setting transform.parent
        // keeps the world scale, so localScale is reset to 1 afterwards.
        thisObj.transform.parent = Main.panelSGLogin.transform.parent;
        thisObj.transform.localPosition = new Vector3(0, 0, -3000);
        thisObj.transform.localScale = new Vector3(1, 1, 1);
    }
}
