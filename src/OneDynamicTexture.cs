/*
 * Instantiates a texture prefab under a parent and stores its load settings in info. Start then
 * loads the image through ResourceManager.LoadImage, sizes and tints it, and, when alpha is set,
 * fades it in with the prefab's TweenAlpha. Both Hide overloads play that tween backwards and
 * destroy the object in OnFinished, or destroy it directly when no tween was taken. NewInstance
 * returns null when the prefab lacks this component.
 */
using System.Collections;
using System.Reflection;
using LuaInterface;
using UnityEngine;

public class OneDynamicTexture : MonoBehaviour
{
	public UITexture tex;

	public initInfo info;

	private TweenAlpha tA = null;

	public struct initInfo
	{
		public string pathName;
		public string fileName;
		public Vector2 texSize;
		public bool heibai;
		public Rect rectUV;
		public bool alpha;
		public float duration;

		public initInfo(string p,string f,Vector2 t,bool h,Rect u, bool a, float d)
		{
			pathName = p;
			fileName = f;
			texSize = t;
			heibai = h;
			rectUV = u;
			alpha = a;
			duration = d;
		}
	}

	public static OneDynamicTexture NewInstance( GameObject go ,string p, string f)
	{
		// The short overload uses the texture's own size, no heibai, the full UV rect, and a
		// 0.5-second fade-in.
		return NewInstance(go,new initInfo(p,f,Vector2.zero,false,new Rect(0,0,1,1),true,0.5f));
	}

	public static OneDynamicTexture NewInstance( GameObject go ,string p, string f,Vector2 t,bool h,Rect u,bool a,float d)
	{
		return NewInstance(go,new initInfo(p,f,t,h,u,a,d));
	}
	
	public static OneDynamicTexture NewInstance( GameObject go, initInfo i)
	{
		GameObject newGO = GameObject.Instantiate(Resources.Load("Prefab/UI/OneDynamicTexture") as GameObject,new Vector3(0.0f, 0.0f, 5.0f), Quaternion.identity) as GameObject;
		
		newGO.transform.parent = go.transform;
		newGO.transform.localPosition = Vector3.zero;
		newGO.transform.localScale = Vector3.one;

		OneDynamicTexture openCOOLOG = newGO.GetComponent<OneDynamicTexture>();
		
		if(openCOOLOG != null)
		{
			openCOOLOG.info = i;
		}
		else 
		{
			Logger.LogWarning("OneDynamicTexture:NewInstance faild");
			GameObject.Destroy(newGO);
		}
		
		return openCOOLOG;
	}

	IEnumerator Start()
	{
		yield return null;
		ResourceManager.LoadImage(info.pathName, info.fileName, tex, info.rectUV, info.heibai, false, null, null);
		// heibai tints the texture black; otherwise it is white.
		tex.color = info.heibai ? Color.black : Color.white;
		// A zero texSize means the scale comes from the texture's own pixel size.
		if(info.texSize == Vector2.zero)
		{
			tex.transform.localScale = new Vector3(tex.mainTexture.width, tex.mainTexture.height, 1);
		}
		else
		{
			tex.transform.localScale = new Vector3(info.texSize.x, info.texSize.y, 1);
		}
		tex.gameObject.SetActive(true);
		
		// tA stays null when alpha is false or no TweenAlpha is on the texture object, and that
		// decides how Hide and isTaEnable behave.
		if(info.alpha)
		{
			tA = tex.gameObject.GetComponent<TweenAlpha>();
			if(tA != null)
			{
				tA.duration = info.duration;
				tA.Reset();
				tA.Play(true);
			}
		}
	}

	/// <summary>
	/// Without a fade tween (alpha false, or no TweenAlpha), Hide destroys the object at once.
	/// </summary>
	public void Hide()
	{
		if(tA != null)
		{
			// Playing the tween backwards fades the texture out, and OnFinished destroys the
			// object once the fade ends.
			tA.onFinished = this.OnFinished;
			tA.Play(false);
		}
		else
		{
			GameObject.Destroy(gameObject);
		}
	}

	public void OnFinished(UITweener t)
	{
		GameObject.Destroy(gameObject);
	}

	/// <summary>
	/// With no tween, delay still postpones the destroy, but duration has no effect.
	/// </summary>
	public void Hide(float delay, float duration)
	{
		if(tA != null)
		{
			tA.delay = delay;
			tA.duration = duration;
			tA.onFinished = this.OnFinished;
			tA.Play(false);
		}
		else
		{
			GameObject.Destroy(gameObject, delay);
		}
	}

	[Obfuscation(Exclude = true)]
	public bool isTaEnable
	{
		get
		{
			return tA != null && tA.enabled;
		}
	}
}
