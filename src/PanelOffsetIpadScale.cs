/*
 * Shrinks this object uniformly once in landscape on screens narrower than 3:2.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
/// <summary>
/// 修改Label位置缩放
/// </summary>
public class PanelOffsetIpadScale: MonoBehaviour {
	[Obfuscation(Exclude=true)]
	public float percent = 1.0f;

	void Start(){
		if (Screen.width < Screen.height) {
			StartCoroutine(WaitForLandscape());
		} else {
			OnStart();
		}
	}

	private IEnumerator WaitForLandscape(){
		while (Screen.width < Screen.height) {
			yield return null;
		}
		OnStart ();
	}
	
	public void OnStart(){
		// rate_ is the screen ratio divided by 1.5, so it is below 1 inside the branch: 4:3 gives
		// 0.889 on all three axes.
		float rate_ = (float)Screen.width / (float)Screen.height / 1.5f;
		if (((float)Screen.width / (float)Screen.height) < 1.5f) {
			if(rate_< 1){
				transform.localScale = new Vector3(rate_,rate_,rate_);
			}
			// Any percent other than 1 replaces that scale outright rather than multiplying it.
			if(percent != 1){
				transform.localScale = new Vector3(percent,percent,percent);
			}
		}
	}
}
