/*
 * Fills the login panel's button labels, field headings and title with localized text once, when
 * the component starts. Each key is looked up through Main._8kry._mIjp and its result replaces the
 * label's prefab text. The name and password input labels are referenced by fields, but this code
 * never writes to them.
 */
using UnityEngine;

public class PanelLoginName : MonoBehaviour {

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel labelButtonLogin;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel labelButtonLoginYJ;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel labelInputLoginName;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel labelInputLoginPass;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel labelLoginNameHead;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel labelLoginPassHead;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel labelTitle;

    void Start()
    {
        labelButtonLogin.text = Main._8kry._mIjp("MSG_LOGIN_BUTTON_LOGIN_HEAD");
        labelButtonLoginYJ.text = Main._8kry._mIjp("MSG_LOGIN_BUTTON_LOGIN_YJ_HEAD");
        labelLoginNameHead.text = Main._8kry._mIjp("MSG_LOGIN_NAME_HEAD");
        labelLoginPassHead.text = Main._8kry._mIjp("MSG_LOGIN_PWD_HEAD");
        labelTitle.text = Main._8kry._mIjp("MSG_LOGIN_TITLE");
    }
}
