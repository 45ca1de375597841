/*
 * Keeps at most one OneDynamicTexture child. Setting show to true creates it from the public path,
 * file and display fields if none is held. Setting show to false asks the held texture to hide.
 */
using System.Reflection;
using LuaInterface;
using UnityEngine;

public class OneCommonBG : MonoBehaviour
{
	public bool heibai = false;
	public string pathName = "SG/BattleMap/";
	public string fileName = "commonBg.jpg";
	public Vector2 texSize = Vector2.zero;
	public Rect rectUV = new Rect(0, 0, 1, 1);
	public bool alpha = true;
	public float duration = 0.3f;
	private OneDynamicTexture oneDynamicTexture;

	[Obfuscation(Exclude = true)]
	public bool show
	{
		set
		{
			if(value)
			{
				if(oneDynamicTexture == null)
				{
					oneDynamicTexture = OneDynamicTexture.NewInstance(this.gameObject,pathName,fileName,texSize,heibai,rectUV,alpha,duration);
				}
			}
			else
			{
				if(oneDynamicTexture != null)
				{
					// Hiding fades the texture, where it fades, and then destroys it, but the reference
					// stays set; SetTexNull clears it.
					oneDynamicTexture.Hide();
				}
			}
		}
	}

	[Obfuscation(Exclude = true)]
	public bool isTaEnable
	{
		get
		{
			// isTaEnable is false while no texture is held; otherwise it reports whether the
			// texture's fade tween is enabled.
			return oneDynamicTexture != null && oneDynamicTexture.isTaEnable;
		}
	}

	/// <summary>
	/// Clearing the reference lets the next show true create a new texture.
	/// </summary>
	public void SetTexNull()
	{
		oneDynamicTexture = null;
	}
}
