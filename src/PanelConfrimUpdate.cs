/*
 * Confirmation dialog shown before a download. Init writes the localized prompt with the size
 * filled in and shows the panel; OK tells the login panel to go on and hides the dialog, while
 * Cancel quits the game.
 */
using UnityEngine;

public class PanelConfrimUpdate : MonoBehaviour
{
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel labelTips;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UITexture texBg;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UITexture texIcon;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void Init(float downloadSize)
    {
        // The size fills the {0} placeholder of the localized text.
        labelTips.text = string.Format(Main._8kry._mIjp("MSG_LOGIN_DOWNLOAD_CONFRIM_CONTENT"), downloadSize);
        gameObject.SetActive(true);
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    private void OnClickOK()
    {
        Main.panelSGLogin.OnRemindDownloadConfrimOK();
        gameObject.SetActive(false);
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    private void OnClickCancel()
    {
        Main.instance.QuitGame();
    }
}
