/*
 * Generic factory: it instantiates "Prefab/UI/" plus n under go at local z -5 and returns the
 * copy's T component. If there is none, it logs, destroys the copy and returns null.
 */
using UnityEngine;

public class OneSG<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T NewInstance(GameObject go, string n)
	{
		GameObject newGO = GameObject.Instantiate(Resources.Load("Prefab/UI/"+n) as GameObject,new Vector3(0.0f, 0.0f, 5.0f), Quaternion.identity) as GameObject;
		
		newGO.transform.parent = go.transform;
		newGO.transform.localPosition = new Vector3(0.0f, 0.0f, -5.0f);
		newGO.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		T openCOOLOG = newGO.GetComponent<T>();
		
		if(openCOOLOG == null)
		{
			Logger.LogWarning(n + " NewInstance == null");
			GameObject.Destroy(newGO);
		}
		
		return openCOOLOG;
	}
}
