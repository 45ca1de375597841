/*
 * Spawns a text popup at local position v, sets its label, plays the default animation and
 * destroys it after 1.6 seconds. When the component or an Animation is missing, it destroys the
 * copy and returns null.
 */
using UnityEngine;

public class OneSGPopShowTxt : MonoBehaviour
{
	public  UILabel Text;

	public static OneSGPopShowTxt NewInstance(GameObject go, Vector3 v, string s)
	{
		GameObject newGO = GameObject.Instantiate(Resources.Load("Prefab/UI/OneSGPopShowTxt") as GameObject,new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
		
		newGO.transform.parent = go.transform;
		newGO.transform.localPosition = v;
		newGO.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		OneSGPopShowTxt openCOOLOG = newGO.GetComponent<OneSGPopShowTxt>();
		
		if(openCOOLOG != null)
		{
			if(openCOOLOG.animation != null)
			{
				openCOOLOG.Text.text = s;
				openCOOLOG.animation.Play();
				GameObject.Destroy(newGO,1.6f);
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
	/// OnAniEnd destroys the object at once, ahead of the 1.6-second timer when it runs sooner.
	/// </summary>
	private void OnAniEnd()
	{
		if(gameObject != null)
		{
			GameObject.Destroy(gameObject);
		}
	}
}
