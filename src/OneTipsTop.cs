/*
 * Spawns a tip banner from a prefab under a parent and sets its label, passing text that contains
 * "MSG_" or starts with "_" through Main._8kry._mIjp.
 */
using UnityEngine;
using System.Reflection;

public class OneTipsTop : MonoBehaviour {
	[Obfuscation(Exclude=true)]
	public UILabel labelTips;
	public static OneTipsTop NewInstance(GameObject parent,string _s){
		GameObject obj = (GameObject)Instantiate (Resources.Load ("Prefab/UI/OneTipsTop") as GameObject, new Vector3 (0, 0, 5), Quaternion.identity);
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = new Vector3 (0, 0, -5200);
		obj.transform.localScale = new Vector3 (1, 1, 1);
		OneTipsTop comp = obj.GetComponent<OneTipsTop>();
		if (comp != null) {
			if(_s.Contains("MSG_") || _s.IndexOf("_")==0){
				_s = Main._8kry._mIjp(_s);
			}
			comp.labelTips.text = _s;
		}else{
			// Without the component, the clone is destroyed and null is returned.
			Logger.LogWarning("OneTipsTop==null");
			Destroy(obj);
		}
		return comp;
	}

	void Start () {
		// The banner lives exactly as long as the "OneTipsTop" clip on its legacy Animation, so it
		// disappears when that clip ends.
		Destroy (gameObject, gameObject.animation.GetClip ("OneTipsTop").length);
	}
}
