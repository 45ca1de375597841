/*
 * Keeps a static registry of script panels keyed by panel name, created from prefabs on first open
 * and reused afterwards, plus a separate network object created on first access. Opening loads,
 * instantiates, parents and registers the panel. Closing either destroys it at once or reverses
 * group-1 tweens and then deactivates or destroys it according to keepInMemory. Queries treat a
 * destroyed panel as absent, since Unity's overloaded null comparison reports destroyed objects as
 * null. NewInstance builds unregistered copies so the same panel can appear several times.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public partial class DynScirptBehaviour : MonoBehaviour
{
	/// <summary>
	/// An entry can outlive its GameObject, which is why lookups compare the result with null.
	/// </summary>
	private static Dictionary<string, DynScirptBehaviour> m_scriptBehaviors = new Dictionary<string, DynScirptBehaviour>();

	private static DynScirptBehaviour NetWorkScript = null;

	/// <summary>
	/// Checks ResourceManager first and falls back to Resources under Interface/Prefab/, returning
	/// null when neither has the name.
	/// </summary>
	private static GameObject loadDynPrefab(string name)
	{
		GameObject pfb = null;
        pfb = ResourceManager._cNsi(name);//方便bundle替换文件
        if (pfb == null)//std obj
        {
            pfb = Resources.Load("Interface/Prefab/" + name, typeof(GameObject)) as GameObject;
        }
		return pfb;
	}

	public static DynScirptBehaviour _Txfa(string strName)
	{
		if(m_scriptBehaviors.ContainsKey(strName))
		{
			return m_scriptBehaviors[strName];
		}

		return null;
	}

	//启动界面全部隐藏
	public static void Init()
	{
		// script != null uses Unity's comparison, so panels already destroyed are skipped, but
		// their keys are still cleared below.
		foreach(DynScirptBehaviour script in m_scriptBehaviors.Values)
		{
			if(script != null && script.gameObject != null)
			{
				GameObject.Destroy(script.gameObject);
			}
		}

		m_scriptBehaviors.Clear();

		NetDataObject._LxRZ();
	}

	public static void _6bpG(string strPanleName)
	{
		if (m_scriptBehaviors.ContainsKey(strPanleName))
		{
			Main._V6tk(m_scriptBehaviors[strPanleName].gameObject, 1, true, true, false);
		}
	}

	public static DynScirptBehaviour _6bpG(string strPanelName, Transform parent)
	{
		return _6bpG(strPanelName, parent, new Vector3(0f, 0f, -5f));
	}

	/// <summary>
	/// A panel already registered is only shown again and moved; it keeps its old parent.
	/// </summary>
	public static DynScirptBehaviour _6bpG(string strPanelName, Transform parent, Vector3 pos)
	{
		DynScirptBehaviour script = _Txfa(strPanelName);
		if (script == null)
		{
			GameObject pfb = loadDynPrefab(strPanelName);
			if (pfb == null)
			{
				Logger.LogWarning("can't load" + strPanelName);
				return null;
			}

			pfb = Instantiate(pfb, pos, Quaternion.identity) as GameObject;
			pfb.transform.parent = parent;
			// Setting parent keeps the world position, so localPosition is assigned afterwards to
			// place pos relative to parent.
			pfb.transform.localPosition = pos;
			pfb.transform.localScale = Vector3.one;
			script = pfb.GetComponent<DynScirptBehaviour>();

			if (script != null)
			{
				// A key can remain after its GameObject was destroyed (_Txfa then reports null),
				// so the stale entry is removed first or Add would throw.
				if (m_scriptBehaviors.ContainsKey(strPanelName))
				{
					m_scriptBehaviors.Remove(strPanelName);
				}
				m_scriptBehaviors.Add(strPanelName, script);
			}
		}
		else
		{
			Main._V6tk(script.gameObject, 1, true, true, false);
			script.transform.localPosition = pos;
		}
		return script;
	}

	public static void _W_27(string strPanelName, bool destroy = false)
	{
		DynScirptBehaviour script = _Txfa(strPanelName);
		if (script != null)
		{
			if (destroy)
			{
				m_scriptBehaviors.Remove(strPanelName);
				Destroy(script.gameObject);
				return;
			}

			// Only group-1 tweens are reversed as the close animation, and the coroutine below is
			// started by its name.
			if (script.gameObject.activeInHierarchy)
			{
				foreach (UITweener tween in script.GetComponentsInChildren<UITweener>())
				{
					if (tween.tweenGroup == 1)
					{
						tween.Play(false);
					}
				}
				script.StartCoroutine("HideWhenCloseTweensDone");
			}
			else
			{
				// An inactive panel is simply left inactive and stays registered.
				script.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Polls every 0.05 s, rescanning from the first tween each time, until no group-1 tween is
	/// still enabled; NGUI tweens disable themselves when they finish.
	/// </summary>
	protected IEnumerator HideWhenCloseTweensDone()
	{
		UITweener[] tweens = GetComponentsInChildren<UITweener>();
		if (tweens != null)
		{
			bool finished = false;
			while (!finished)
			{
				finished = true;
				for (int i = 0; i < tweens.Length; i++)
				{
					UITweener tween = tweens[i];
					if (tween.tweenGroup == 1 && tween.enabled)
					{
						finished = false;
						yield return new WaitForSeconds(0.05f);
						break;
					}
				}
			}
		}

		if (keepInMemory)
		{
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}
		else
		{
			// Removes the entry keyed by scriptFileName, not by the name the panel was opened
			// with.
			m_scriptBehaviors.Remove(scriptFileName);
			Destroy(gameObject);
		}
	}

	public static bool _DD7S(string strPanelName)
	{
		DynScirptBehaviour script = _Txfa(strPanelName);
		if (script != null && script.gameObject != null)
		{
			return script.gameObject.activeSelf;
		}

		return false;
	}

	public static bool _6nUC(string strPanelName)
	{
		return _Txfa(strPanelName) != null;
	}

	public static bool _1qPB(string strPanelName)
	{
		DynScirptBehaviour script = _Txfa(strPanelName);
		if (script != null && script.gameObject != null)
		{
			return !script.gameObject.activeSelf;
		}

		return true;
	}

	public static bool isNotExist(string strPanelName)
	{
		return _Txfa(strPanelName) == null;
	}

	public static DynScirptBehaviour NewInstance(string strPanelName, Transform parent)
	{
		return NewInstance(strPanelName, parent, new Vector3(0f, 0f, -5f), new Vector3(1f, 1f, 1f));
	}

	public static DynScirptBehaviour NewInstance(string strPanelName, Transform parent, Vector3 pos)
	{
		return NewInstance(strPanelName, parent, pos, new Vector3(1f, 1f, 1f));
	}
	//使用Instantiate方法新创建实例，用于同一个界面多选多任务等情况
	public static DynScirptBehaviour NewInstance(string strPanelName, Transform parent, Vector3 pos, Vector3 localScalePos)
	{
		GameObject pfb = loadDynPrefab(strPanelName);
		if (pfb == null)
		{
			Logger.LogWarning("can't load" + strPanelName);
			return null;
		}

		// This world position is overwritten once parent and localPosition are set.
		pfb = Instantiate(pfb, new Vector3(0f, 0f, 5f), Quaternion.identity) as GameObject;
		pfb.transform.parent = parent;
		pfb.transform.localPosition = pos;
		pfb.transform.localScale = localScalePos;
		DynScirptBehaviour script = pfb.GetComponent<DynScirptBehaviour>();

		if (script == null)
		{
			Logger.LogWarning(strPanelName+"NewInstance==null");
			Destroy(pfb);
		}
		return script;
	}
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
	public static DynScirptBehaviour _intF
	{
		get
		{
            // Created again on next access if the network object was destroyed; it is neither
            // parented nor registered.
            if (NetWorkScript == null)
            {
                GameObject pfb = loadDynPrefab("ProcessNetwork");
                if (pfb == null)
                {
                    Logger.LogWarning("can't load ProcessNetwork");
                    return null;
                }
                pfb = Instantiate(pfb, Vector3.zero, Quaternion.identity) as GameObject;
                pfb.transform.localScale = Vector3.one;
                NetWorkScript = pfb.GetComponent<DynScirptBehaviour>();
            }
            return NetWorkScript;
		}
	}

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
	public bool _czDb
	{
		get
		{
            // Reads the shared static, so every component reports the same value; reading it never
            // creates the object.
            return NetWorkScript != null;		
		}
	}

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
	public bool _m2p0
	{
		get
		{
			// Reports false when there is no BoxCollider, and the setter then does nothing.
			BoxCollider bc = GetComponent<BoxCollider>();
			if(bc != null)
			{
				return bc.enabled;
			}

			return false;
		}

		set
		{
			BoxCollider bc = GetComponent<BoxCollider>();
			if(bc != null)
			{
				bc.enabled = value;
			}
		}
	}
}
