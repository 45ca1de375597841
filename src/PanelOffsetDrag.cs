/*
 * Resizes the clip range of this object's UIPanel once in landscape by the screen's extra width
 * over a 3:2 area, with the same OnlyZoomIn and OnlyZoomOut filters on the sign of add.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 修改UIDrapablePanel范围
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class PanelOffsetDrag : MonoBehaviour {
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
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if (panel != null) {
			// The centre x moves by add without percent, while the width grows by add*2*percent;
			// orgClipRange is then set to the result so it matches the adjusted range.
			panel.clipRange = new Vector4(panel.clipRange.x + add,panel.clipRange.y,panel.clipRange.z + add*2* percent,panel.clipRange.w);
			panel.orgClipRange = panel.clipRange;
		}
	}
}
