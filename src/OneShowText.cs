/*
 * Spawns a text label at local position pos and plays the named clip ani. A missing component,
 * Animation or clip logs a warning, destroys the copy and returns null. No timed destroy is
 * scheduled, so the object stays until OnAniEnd runs.
 */
using System.Reflection;
using UnityEngine;

public class OneShowText : MonoBehaviour
{
	public UILabel Text;

	public static OneShowText NewInstance(GameObject go, Vector3 pos,string s,string ani)
	{
		GameObject newGO = GameObject.Instantiate(Resources.Load("Prefab/UI/OneShowText") as GameObject,new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
		
		newGO.transform.parent = go.transform;
		newGO.transform.localPosition = pos;
		newGO.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		OneShowText openCOOLOG = newGO.GetComponent<OneShowText>();
		
		if(openCOOLOG == null)
		{
			Logger.LogWarning("OneShowText:NewInstance faild,create faild");
			GameObject.Destroy(newGO);
			return null;
		}

		if(openCOOLOG.animation == null)
		{
			Logger.LogWarning("OneShowText:NewInstance faild,animation == null");
			GameObject.Destroy(newGO);
			return null;
		}

		// The clip is checked by name before the text is set, so on failure nothing is left
		// behind.
		if(openCOOLOG.animation.GetClip(ani) == null)
		{
			Logger.LogWarning("OneShowText:NewInstance faild,not contain ani " + ani);
			GameObject.Destroy(newGO);
			return null;
		}

		openCOOLOG.Text.text = s;
		openCOOLOG.animation.Play(ani);
		
		return openCOOLOG;
	}

	[Obfuscation(Exclude = true)]
	private void OnAniEnd()
	{
		GameObject.Destroy(gameObject);
	}
}
