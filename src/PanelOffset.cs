/*
 * Moves this object sideways once in landscape, pushing it outward into the width a screen has
 * beyond a 3:2 area.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
/// <summary>
/// 修改Label位置
/// </summary>
public class PanelOffset : MonoBehaviour {
	[Obfuscation(Exclude=true)]
	public bool isLeft = true;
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

	private void OnStart(){
		// add is half the width beyond 1.5 times the height, measured in units where the height is
		// 640: at 1136x640 it is (1136-960)/2 = 88.
		float add = ((Screen.width - 960.0f * ((float)Screen.height / 640.0f)) / 2.0f) * 640.0f / (float)Screen.height;
		// Screens narrower than 3:2 are left alone; isLeft subtracts add*percent from x, and
		// otherwise it is added.
		if (((float)Screen.width / (float)Screen.height) < 1.5f) {
			return;
		}
		
		if (isLeft) {
			transform.localPosition = new Vector3 (transform.localPosition.x - add*percent, transform.localPosition.y, transform.localPosition.z);
		} else {
			transform.localPosition = new Vector3 (transform.localPosition.x + add* percent, transform.localPosition.y, transform.localPosition.z);
		}
	}
}
