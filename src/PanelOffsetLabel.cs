/*
 * Adjusts this UILabel's line width once in landscape by the screen's extra width over a 3:2 area,
 * filtered by OnlyZoomIn and OnlyZoomOut on the sign of add.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 修改UILabel换行范围
/// </summary>
[RequireComponent(typeof(UILabel))]
public class PanelOffsetLabel : MonoBehaviour {
	public OffsetScaleType ost = OffsetScaleType.WithZoom;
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
		float add = ((Screen.width - 960.0f * ((float)Screen.height / 640.0f)) / 2.0f) * 640.0f / (float)Screen.height;
		if (ost == OffsetScaleType.OnlyZoomIn && add > 0.001f) {
			return;
		}
		if (ost == OffsetScaleType.OnlyZoomOut && add < -0.001f) {
			return;
		}
		UILabel label = gameObject.GetComponent<UILabel> ();
		// Both sides count, so 1136x640 adds (int)(88*2) = 176; the cast truncates toward zero, so
		// negative values round up.
		label.lineWidth += (int)(add * 2 * percent);
	}
}
