/*
 * Spawns a tip box from a prefab under a parent, sets its label and sizes its background to the
 * text, then removes the box 3.1 seconds after it starts. Text that contains "MSG_" or begins with
 * "_" first goes through Main._8kry._mIjp.
 */
using UnityEngine;
using System.Reflection;

public class OneTipsBox : MonoBehaviour {
	[Obfuscation(Exclude=true)]
	public UILabel labelTips;
	[Obfuscation(Exclude=true)]
	public GameObject bg;
	public static OneTipsBox NewInstance(GameObject parent,string _s){
		GameObject obj = (GameObject)Instantiate (Resources.Load ("Prefab/UI/OneTipsBox") as GameObject, new Vector3 (0, 0, 5), Quaternion.identity);
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = new Vector3 (0, 0, -5200);
		obj.transform.localScale = new Vector3 (1, 1, 1);
		OneTipsBox comp = obj.GetComponent<OneTipsBox>();
		if (comp != null) {
			if(_s.Contains("MSG_") || _s.IndexOf("_")==0){
				_s = Main._8kry._mIjp(_s);
			}
			// The background height grows 33 units for every 30 characters above a base of 100, so
			// 60 characters give 60/30*33+100 = 166.
			float height = _s.Length / 30.0f * 33.0f + 100;
			if(height<100)
				height = 100;
			comp.bg.transform.localScale = new Vector3 (374, height, 1);
			comp.labelTips.text = _s;
		}else{
			// Without the component, the clone is destroyed and null is returned.
			Logger.LogWarning("OneTipsBox==null");
			Destroy(obj);
		}
		return comp;
	}
	void Start () {
		Destroy (gameObject,3.1f);
	}
}
