/*
 * Places objects under render-texture rig prefabs, hands out up to 24 numbered slots plus one
 * particle slot, and tears each rig down once the Transform it tracks is destroyed. NewInstance
 * takes the lowest free key, loads the matching numbered prefab, spaces the clone along x and
 * reparents the given object under its go child. NewInstanceParticle does the same with the
 * unnumbered prefab, guarded by showingParticle. LateUpdate frees the key or the flag when the
 * target is gone.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class RenderTextureRoot : MonoBehaviour {

	[Obfuscation(Exclude=true)]
	public GameObject go;
	/// <summary>
	/// Acts as a set of taken keys from 1 to 24; key and value are always equal.
	/// </summary>
	static Dictionary<int, int> dic = new Dictionary<int, int>();
    public static bool showingParticle = false;

	Transform target;
	int key;
	const int MaxNum = 24;
	void LateUpdate()
    {
		// key stays 0 until SetData runs, so a rig not yet set up is never removed here.
		if(key>0 && target==null)
		{
			if(dic.ContainsKey(key))
			{
				dic.Remove(key);
			}
            else if (showingParticle)
            {
                showingParticle = false;
            }

			Destroy(this.gameObject);
		}

	}
	public void SetData(Transform t, int k)
	{
		target = t;
		key = k;
	}

	static int Alloc()
	{
		// Scans from 1 upward and takes the first free key. It returns 0 when all 24 are taken,
		// which callers treat as failure.
		for(int i=1; i<=MaxNum; ++i)
		{
			if(!dic.ContainsKey(i))
			{
				dic.Add(i, i);
				return i;
			}
		}
		return 0;
	}
	public static int NewInstance(Transform t, GameObject obj)
	{
		int key = Alloc();
		if(key==0)
		{
			Logger.LogError("RenderTextureRoot:is max");
			return key;
		}

		Object ob = Resources.Load("Static/RenderTextureRoot/RenderTextureRoot"+key);
		GameObject clone = ob as GameObject;
		if(clone==null)
		{
			Logger.LogWarning("RenderTextureRoot:Load faild");
			// Releases the key on failure so the slot can be taken again.
			dic.Remove(key);
			return 0;
		}
		
		clone = (GameObject) Instantiate(clone, new Vector3(0, 0, 0), Quaternion.identity);
		if(clone==null)
		{
			Logger.LogWarning("RenderTextureRoot:Instantiate faild");
			dic.Remove(key);
			return 0;
		}

		// Each key sits 10 units further along x: key 1 at x 60, key 3 at 80, key 24 at 290.
		clone.transform.localPosition = new Vector3(50 + 10*key, 10, 0);
		clone.transform.localScale = new Vector3(0.003125f, 0.003125f, 0.003125f);
		
		RenderTextureRoot script = clone.GetComponent<RenderTextureRoot>();
		
		obj.transform.parent = script.go.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;

		script.SetData(t, key);

		return key;
	}

    /// <summary>
    /// Clears every taken key and the particle flag but does not destroy any live rigs.
    /// </summary>
    public static void Reset()
    {
        dic.Clear();
        showingParticle = false;
    }

    public static int NewInstanceParticle(Transform t, GameObject obj)
    {
        if (showingParticle)
        {
            Logger.LogWarning("RenderTextureRoot:only show 1");
            return 0;
        }

        Object ob = Resources.Load("Static/RenderTextureRoot/RenderTextureRoot");
        GameObject clone = ob as GameObject;
        if (clone == null)
        {
            Logger.LogWarning("RenderTextureRoot:Load faild");
            return 0;
        }

        clone = (GameObject)Instantiate(clone, new Vector3(0, 0, 0), Quaternion.identity);
        if (clone == null)
        {
            Logger.LogWarning("RenderTextureRoot:Instantiate faild");
            return 0;
        }
        showingParticle = true;

        clone.transform.localPosition = new Vector3(-10, 10, 0);
        clone.transform.localScale = new Vector3(0.003125f, 0.003125f, 0.003125f);

        RenderTextureRoot script = clone.GetComponent<RenderTextureRoot>();

        obj.transform.parent = script.go.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        script.SetData(t, 255); 
        // Returns 1 on success and 0 on failure, unlike NewInstance, which returns the key.
        return 1;
    }
}
