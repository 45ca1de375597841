/*
 * Spawns a text popup at local position v, sets its label, plays the "UseMoney" clip and destroys
 * the object after 1 second. When the component or an Animation is missing, it destroys the copy
 * and returns null.
 */
using System.Reflection;
using UnityEngine;


public class OneSGShowUseMoney : MonoBehaviour
{
	public  UILabel Text;
	
	public static OneSGShowUseMoney NewInstance(GameObject go, Vector3 v, string s)
	{
		GameObject newGO = GameObject.Instantiate(Resources.Load("Prefab/UI/OneSGShowUseMoney") as GameObject,new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
		
		newGO.transform.parent = go.transform;
		newGO.transform.localPosition = v;
		newGO.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		OneSGShowUseMoney openCOOLOG = newGO.GetComponent<OneSGShowUseMoney>();
		
		if(openCOOLOG != null)
		{
			if(openCOOLOG.animation != null)
			{
				openCOOLOG.Text.text = s;
				openCOOLOG.animation.Play("UseMoney");
				GameObject.Destroy(newGO,1f);
			}
			else
			{
				GameObject.Destroy(newGO);
				return null;
			}
		}
		else
		{
			GameObject.Destroy(newGO);
			return null;
		}
		
		return openCOOLOG;
	}
	
	/// <summary>
	/// OnAniEnd destroys the object at once, ahead of the 1-second timer when it runs sooner.
	/// </summary>
	[Obfuscation(Exclude = true)]
	private void OnAniEnd()
	{
		if(gameObject != null)
		{
			GameObject.Destroy(gameObject);
		}
	}
}
