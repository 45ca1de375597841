/*
 * Fills a one-button popup's title, content and confirm labels, passing any text that contains
 * "MSG_" or starts with "_" through Main._8kry._mIjp. Clicking OK runs either a delegate or a
 * named function on a DynScirptBehaviour. Each SetupMessageBox overload clears the kind of
 * callback it does not set, so only the last setup's callback fires. OnClickOK calls Main._GMZ3
 * afterwards whether or not a callback ran.
 */
using UnityEngine;
using System.Reflection;

public class MessageBox : MonoBehaviour 
{
	[Obfuscation(Exclude = true)]
	public UILabel labelTitle = null;
	[Obfuscation(Exclude = true)]
	public UILabel labelContent = null;
    [Obfuscation(Exclude = true)]
    public UILabel labelConfirmButton = null;

    public OnPopupConfirm onPopupConfirm;

    public delegate void OnPopupConfirm();

    private DynScirptBehaviour onConfirmDynSB;
    private string onConfirmDynSBFuncName;

	void Start()
	{
		// Start runs once per instance, so "TS_SE06_Warning" is passed to Main._S5zZ once when the
		// popup first updates.
		Main._S5zZ("TS_SE06_Warning");
	}

	public void SetupMessageBox(string t, string s, string confirm, OnPopupConfirm del)
	{
		// A key is any text containing "MSG_" anywhere or beginning with "_": "MSG_HELLO" and "_x"
		// go through _mIjp, while "Hello" is shown as given. s and t must not be null, because
		// Contains is called on them.
		if(s.Contains("MSG_") || s.IndexOf("_") == 0)
			this.labelContent.text = Main._8kry._mIjp(s);
		else 
			this.labelContent.text = s;
		
        onConfirmDynSB = null;
        onConfirmDynSBFuncName = null;
        this.onPopupConfirm = del;
		// A null or empty confirm falls back to the MSG_BUTTON_CONFIRM key, which is looked up
		// like any other key.
		if (string.IsNullOrEmpty (confirm)) 
		{
			this.labelConfirmButton.text = Main._8kry._mIjp ("MSG_BUTTON_CONFIRM");
		} 
		else if(confirm.Contains("MSG_") || confirm.IndexOf("_") == 0) 
		{
			this.labelConfirmButton.text = Main._8kry._mIjp(confirm);
		} 
		else 
		{
			this.labelConfirmButton.text = confirm;
		}
		if(t.Contains("MSG_") || t.IndexOf("_") == 0)
			this.labelTitle.text = Main._8kry._mIjp(t);
		else 
			this.labelTitle.text = t;
	}

	public void SetupMessageBox(string t, string s, string confirm, string onConfirm, DynScirptBehaviour dynSB)
	{
		if(s.Contains("MSG_") || s.IndexOf("_") == 0)
			this.labelContent.text = Main._8kry._mIjp(s);
		else 
			this.labelContent.text = s;
		
        onConfirmDynSB = dynSB;
        onConfirmDynSBFuncName = onConfirm;
		this.onPopupConfirm = null;
		if (string.IsNullOrEmpty (confirm)) 
		{
			this.labelConfirmButton.text = Main._8kry._mIjp ("MSG_BUTTON_CONFIRM");
		} 
		else if(confirm.Contains("MSG_") || confirm.IndexOf("_") == 0) 
		{
			this.labelConfirmButton.text = Main._8kry._mIjp(confirm);
		} 
		else 
		{
			this.labelConfirmButton.text = confirm;
		}
		if(t.Contains("MSG_") || t.IndexOf("_") == 0)
			this.labelTitle.text = Main._8kry._mIjp(t);
		else 
			this.labelTitle.text = t;
	}

    [Obfuscation(Exclude = true)]
    private void OnClickOK()
    {
        // The delegate is tried before the named function, and both are null-checked, so a popup
        // set up with neither still calls Main._GMZ3.
        if (this.onPopupConfirm != null)
        {
            this.onPopupConfirm();
        }
        else if (null != onConfirmDynSB && !string.IsNullOrEmpty(onConfirmDynSBFuncName))
        {
            onConfirmDynSB._NLSW(onConfirmDynSBFuncName);
        }
        Main._GMZ3();
    }
}
