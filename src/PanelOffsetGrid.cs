/*
 * Scales this UIGrid's cell width once in landscape by how far the screen ratio exceeds 1.5, then
 * flags the grid to reposition its children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 修改UIGrid间距
/// </summary>
[RequireComponent(typeof(UIGrid))]
public class PanelOffsetGrid : MonoBehaviour {
	public OffsetScaleType ost = OffsetScaleType.WithZoom;
	public float percent = 0.5f;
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
		float rate = 1.5f; 
		float width = (float)Screen.width/(float)Screen.height;
		UIGrid grid = GetComponent<UIGrid> ();
		// With the default percent 0.5, 1136x640 (ratio 1.775) gives a factor of 1 + 0.275*0.5 =
		// 1.1375; ratios under 1.5 shrink the cells.
		grid.cellWidth = grid.cellWidth * (1 + (width - rate)*percent);
		grid.repositionNow = true;
	}
}
