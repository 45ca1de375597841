/*
 * Drives a login panel that slides between views: the login form at the origin, register and bind
 * at +USER_OFFSET, and password change at −USER_OFFSET. Each view switch restarts the same
 * TweenPosition, toggles the back button and swaps the title sprite. OnClickBack returns to the
 * login view, and OnEnable always starts there. The register, bind and password handlers check
 * input lengths and matching passwords, report a failure through Main._IRna with a message key,
 * and stop at the first failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PanelUser : MonoBehaviour 
{
	/// <summary>
	/// Horizontal distance in local units between the login view and each side view.
	/// </summary>
	const float USER_OFFSET = 500;

    [Obfuscation(Exclude = true)]
    public TweenPosition tpPos;
    [Obfuscation(Exclude = true)]
    public GameObject goBack;
    [Obfuscation(Exclude = true)]
    public UISprite spriteTitle;

    [Obfuscation(Exclude = true)]
    public GameObject goLoginButtonAuto;
    [Obfuscation(Exclude = true)]
    public GameObject goLoginButtonBind;
    [Obfuscation(Exclude = true)]
    public GameObject goLoginButtonLogin;
    [Obfuscation(Exclude = true)]
    public GameObject goLoginButtonChangePW;

    [Obfuscation(Exclude = true)]
    public UIInput ipLoginAccount;
    [Obfuscation(Exclude = true)]
    public UIInput ipLoginPassword;

    [Obfuscation(Exclude = true)]
    public UICheckbox cbLoginSelect;
    [Obfuscation(Exclude = true)]
    public GameObject goAccountListbox;
    [Obfuscation(Exclude = true)]
    public UIGrid gridAccountList;
    [Obfuscation(Exclude = true)]
    public UICheckbox cbSavePW;

    [Obfuscation(Exclude = true)]
    public UIInput ipRegisterAccount;
    [Obfuscation(Exclude = true)]
    public UIInput ipRegisterPW1;
    [Obfuscation(Exclude = true)]
    public UIInput ipRegisterPW2;

    [Obfuscation(Exclude = true)]
    public UIInput ipPasswordOld;
    [Obfuscation(Exclude = true)]
    public UIInput ipPasswordNew1;
    [Obfuscation(Exclude = true)]
    public UIInput ipPasswordNew2;
    [Obfuscation(Exclude = true)]
    public UIInput ipPasswordAccount;

    /// <summary>
    /// True until the first OnClickLoginLogin, which shows the notice; later calls hide it.
    /// </summary>
    public bool isInit = true;

    protected void Start()
    {
        // Placeholder texts come from Main._8kry._mIjp by key, and a guest account in the field
        // gets a different password placeholder.
        ipLoginAccount.defaultText = Main._8kry._mIjp("MSG_ACCOUNT_TIPS");
        ipLoginPassword.defaultText = Main._8kry._mIjp("MSG_PASSWORD_TIPS");
        if (ipLoginAccount.text.Contains(Main._8kry._mIjp("MSG_GUEST")))
        {
            ipLoginPassword.defaultText = Main._8kry._mIjp("MSG_GUEST_NO_PASSWORD");
        }
        else
        {
            ipLoginPassword.defaultText = Main._8kry._mIjp("MSG_PASSWORD_TIPS");
        }
        ipLoginPassword.CheckIsEmpty();
        // The panel hides itself once set up and stays hidden until something activates it.
        NGUITools.SetActive(gameObject, false);
    }

    protected void OnEnable()
    {
        // A HidePopup component left on the object is removed before the panel resets to the login
        // view.
        HidePopup hidePopup = gameObject.GetComponent<HidePopup>();
        if (hidePopup != null)
        {
            Destroy(hidePopup);
        }
        OnClickBack();
    }

    [Obfuscation(Exclude = true)]
    private void OnClickBack()
    {      
        // Starting from the current position lets the slide back begin wherever the last tween
        // left the panel.
        tpPos.from = tpPos.transform.localPosition;
        tpPos.to = Vector3.zero;
        // Calling Reset before Play restarts the tween from its from value instead of continuing
        // an earlier run.
        tpPos.Reset();
        tpPos.Play(true);

        goBack.SetActive(false);

        spriteTitle.spriteName = "load";
        spriteTitle.MakePixelPerfect();
    }

    [Obfuscation(Exclude = true)]
    public void OnGetAccountDone()
    {
    }

    public IEnumerator RepositionAccountHis()
    {
        // Repositions the account list one frame later rather than at once.
        yield return null;
        gridAccountList.repositionNow = true;
    }

    [Obfuscation(Exclude = true)]
    private void OnClickLoginSelect(bool bState)
    {
        goAccountListbox.SetActive(bState);
    }

    [Obfuscation(Exclude = true)]
    private void OnClickHideAccountList()
    {
        cbLoginSelect.isChecked = false;
    }

    [Obfuscation(Exclude = true)]
    private void OnClickLoginSavePW(bool bState)
    {
        
    }

    [Obfuscation(Exclude = true)]
    private void OnClickLoginRegister()
    {
        tpPos.from = Vector3.zero;
        tpPos.to = new Vector3(USER_OFFSET, 0, 0);
        tpPos.Reset();
        tpPos.Play(true);

        goBack.SetActive(true);

        spriteTitle.spriteName = "zhuce";
        spriteTitle.MakePixelPerfect();
    }

    [Obfuscation(Exclude = true)]
    private void OnClickLoginPassword()
    {
        // Password change needs a typed account that is not a guest one; guest accounts are told
        // they have no password.
        if (string.IsNullOrEmpty(ipLoginAccount.text))
        {
            Main._IRna("MSG_USER_LOGIN_ACCOUNT_EMPTY");
            return;
        }

        if (ipLoginAccount.text.Contains(Main._8kry._mIjp("MSG_GUEST")))
        {
            Main._IRna("MSG_USER_LOGIN_PASSWORD_ACCOUNT_AUTO");
            return;
        }

        tpPos.from = Vector3.zero;
        tpPos.to = new Vector3(-USER_OFFSET, 0, 0);
        tpPos.Reset();
        tpPos.Play(true);

        goBack.SetActive(true);

        spriteTitle.spriteName = "changeword";
        spriteTitle.MakePixelPerfect();
    }

    [Obfuscation(Exclude = true)]
    private void OnClickLoginAuto()
    {
    }

    [Obfuscation(Exclude = true)]
    private void OnClickLoginBind()
    {
        tpPos.from = Vector3.zero;
        tpPos.to = new Vector3(USER_OFFSET, 0, 0);
        tpPos.Reset();
        tpPos.Play(true);

        goBack.SetActive(true);

        spriteTitle.spriteName = "bangding";
        spriteTitle.MakePixelPerfect();
    }

    [Obfuscation(Exclude = true)]
    private void OnClickLoginContinue()
    {
    }

    [Obfuscation(Exclude = true)]
    private void OnClickLoginLogin()
    {
        if(isInit)
        {
            Main.panelSGLogin.noticeGo.SetActive(true);
            isInit = false;
        }
        else
        {
            Main.panelSGLogin.noticeGo.SetActive(false);
        }
        
    }

    [Obfuscation(Exclude = true)]
    private void OnClickRegisterRegister()
    {
        // Lengths from 6 through 16 are accepted, so a 5- or 17-character account is rejected.
        if (ipRegisterAccount.text.Length < 6 || ipRegisterAccount.text.Length > 16)
        {
            Main._IRna("MSG_USER_LOGIN_ACCOUNT_LENGTH");
            return;
        }
        if (ipRegisterPW1.text.Length < 6 || ipRegisterPW1.text.Length > 16)
        {
            Main._IRna("MSG_USER_LOGIN_PASSWORD_LENGTH");
            return;
        }
        // Any nonzero CompareTo result means the two entries differ, and the form is rejected.
        if (ipRegisterPW1.text.CompareTo(ipRegisterPW2.text) != 0)
        {
            Main._IRna("MSG_USER_REGISTER_PASSWORD_NOT_MATCH");
            return;
        }
    }

    [Obfuscation(Exclude = true)]
    private void OnClickRegisterBind()
    {
        // Binding uses the same account and password checks as registering.
        OnClickRegisterRegister();
    }

    [Obfuscation(Exclude = true)]
    private void OnClickPasswordChange()
    {
        // The account is copied from the login form first, so the check below tests what was typed
        // there.
        ipPasswordAccount.text = ipLoginAccount.text;

        if (string.IsNullOrEmpty(ipPasswordAccount.text))
        {
            Main._IRna("MSG_USER_LOGIN_ACCOUNT_EMPTY");
            return;
        }
        // Old and new passwords share the 6 to 16 length rule, and both failures show the same
        // message key.
        if (ipPasswordOld.text.Length < 6 || ipPasswordOld.text.Length > 16)
        {
            Main._IRna("MSG_USER_LOGIN_PASSWORD_LENGTH");
            return;
        }
        if (ipPasswordNew1.text.Length < 6 || ipPasswordNew1.text.Length > 16)
        {
            Main._IRna("MSG_USER_LOGIN_PASSWORD_LENGTH");
            return;
        }
        if (ipPasswordNew1.text.CompareTo(ipPasswordNew2.text) != 0)
        {
            Main._IRna("MSG_USER_REGISTER_PASSWORD_NOT_MATCH");
            return;
        }
    }
}
