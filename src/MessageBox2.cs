/*
 * Fills a two-button popup, passing any title, content or button text that contains "MSG_" or
 * starts with "_" through Main._8kry._mIjp. One SetupMessageBox overload wires confirm and cancel
 * to function names on a DynScirptBehaviour and can also show a content sprite. The other wires
 * them to delegates and clears the names. In both overloads the title may also select a title
 * sprite. OnClickOK and OnClickCancel try the delegate first, then the named function, and then
 * call Main._GMZ3 in either case.
 */
using UnityEngine;
using System.Reflection;

public class MessageBox2 : MonoBehaviour 
{
	[Obfuscation(Exclude = true)]
	public UILabel labelTitle = null;
	[Obfuscation(Exclude = true)]
	public UILabel labelContent = null;
	[Obfuscation(Exclude = true)]
	public UILabel labelConfirmButton = null;
	[Obfuscation(Exclude = true)]
	public UILabel labelCancelButton = null;
	[Obfuscation(Exclude = true)]
	public UISprite spriteTitle = null;
	[Obfuscation(Exclude = true)]
	public UISprite spriteContent = null;
	
	public OnConfirm onPopupConfirm;
	public OnCancel onPopupCancel;
	
	public delegate void OnConfirm();
	public delegate void OnCancel();
	
	/// <summary>
	/// One DynScirptBehaviour serves both buttons; only the two function names differ.
	/// </summary>
	private DynScirptBehaviour onConfirmDynSB;
	private string onConfirmDynSBFuncName;
	private string onCancelDynSBFuncName;
	
	void Start()
	{
		Main._S5zZ("TS_SE06_Warning");
	}

	public void SetupMessageBox(string title,string content,string contentSprite,Vector3 contentPos,Vector3 contentScale,string confirm,string cancel,string onConfirm,string onCancel,DynScirptBehaviour dynSB ) 
	{
		if(content.Contains("MSG_") || content.IndexOf("_") == 0)
		{
			this.labelContent.text = Main._8kry._mIjp(content);
		}
		else 
		{
			this.labelContent.text = content;
		}
		
		onConfirmDynSB = dynSB;
		onConfirmDynSBFuncName = onConfirm;
		onCancelDynSBFuncName = onCancel;
		this.onPopupConfirm = null;
		this.onPopupCancel = null;
		// A null or empty confirm text falls back to the MSG_BUTTON_CONFIRM key. Cancel below does
		// the same with MSG_BUTTON_CANCEL.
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
		
		if (string.IsNullOrEmpty (cancel)) 
		{
			this.labelCancelButton.text = Main._8kry._mIjp ("MSG_BUTTON_CANCEL");
		} 
		else if(cancel.Contains("MSG_") || cancel.IndexOf("_") == 0) 
		{
			this.labelCancelButton.text = Main._8kry._mIjp(cancel);
		} 
		else 
		{
			this.labelCancelButton.text = cancel;
		}
		
		// The title is handled in three cases, checked in order. A key goes to the label.
		// Otherwise text containing ".png" picks a sprite: "banner.png" becomes sprite "banner",
		// which is sized pixel-perfect and replaces the label. Any other text goes to the label.
		// Because keys are checked first, "_a.png" is treated as a key.
		if(title.Contains("MSG_") || title.IndexOf("_") == 0)
		{
			this.labelTitle.text = Main._8kry._mIjp(title);
		}
		else if(title.Contains(".png"))
		{
			string realTitle = title.Replace(".png",string.Empty);
			this.spriteTitle.spriteName = realTitle;
			this.spriteTitle.MakePixelPerfect();
			this.labelTitle.gameObject.SetActive(false);
			this.spriteTitle.gameObject.SetActive(true);
		}
		else 
		{
			this.labelTitle.text = title;
		}
		
		// The content sprite is only changed when a name is given; with none, its active state and
		// transform stay as they were.
		if(!string.IsNullOrEmpty(contentSprite))
		{
			this.spriteContent.gameObject.SetActive(true);
			this.spriteContent.spriteName = contentSprite;
			this.spriteContent.transform.localPosition = contentPos;
			this.spriteContent.transform.localScale = contentScale;
		}
	}
	
	public void SetupMessageBox(string t, string s, string confirm, string cancel, OnConfirm confirmCallback, OnCancel cancelCallback)
	{
		if(s.Contains("MSG_") || s.IndexOf("_") == 0)
		{
			this.labelContent.text = Main._8kry._mIjp(s);
		}
		else 
		{
			this.labelContent.text = s;
		}
		
		onConfirmDynSB = null;
		onConfirmDynSBFuncName = null;
		onCancelDynSBFuncName = null;
		this.onPopupConfirm = confirmCallback;
		this.onPopupCancel = cancelCallback;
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
		
		if (string.IsNullOrEmpty (cancel)) 
		{
			this.labelCancelButton.text = Main._8kry._mIjp ("MSG_BUTTON_CANCEL");
		} 
		else if(cancel.Contains("MSG_") || cancel.IndexOf("_") == 0) 
		{
			this.labelCancelButton.text = Main._8kry._mIjp(cancel);
		} 
		else 
		{
			this.labelCancelButton.text = cancel;
		}
		
		// The title is handled in the same order as in the other overload, so ".png" titles work
		// with delegates too.
		if(t.Contains("MSG_") || t.IndexOf("_") == 0)
		{
			this.labelTitle.text = Main._8kry._mIjp(t);
		}
		else if(t.Contains(".png"))
		{
			string realTitle = t.Replace(".png",string.Empty);
			this.spriteTitle.spriteName = realTitle;
			this.spriteTitle.MakePixelPerfect();
			this.labelTitle.gameObject.SetActive(false);
			this.spriteTitle.gameObject.SetActive(true);
		}
		else 
		{
			this.labelTitle.text = t;
		}
	}
	
	[Obfuscation(Exclude = true)]
	private void OnClickOK()
	{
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
	
	[Obfuscation(Exclude = true)]
	private void OnClickCancel()
	{
		if (this.onPopupCancel != null)
		{
			this.onPopupCancel();
		}
		else if (null != onConfirmDynSB && !string.IsNullOrEmpty(onCancelDynSBFuncName))
		{
			onConfirmDynSB._NLSW(onCancelDynSBFuncName);
		}
		
		Main._GMZ3();
	}
	
	/// <summary>
	/// Only the cancel function name is replaced. It takes effect on click only while no cancel
	/// delegate is set and a DynScirptBehaviour is held.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public void SetStrOnCancel(string onCancel)
	{
		this.onCancelDynSBFuncName = onCancel;
	}
}
