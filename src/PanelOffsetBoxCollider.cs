/*
 * Widens or narrows this object's BoxCollider once in landscape by the screen's extra width over a
 * 3:2 area, on both sides.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 修改BoxCollider范围
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class PanelOffsetBoxCollider : MonoBehaviour {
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
		// OnlyZoomIn skips screens wider than 3:2 (add above 0.001) and OnlyZoomOut skips narrower
		// ones, so each applies only one sign of add.
		if (ost == OffsetScaleType.OnlyZoomIn && add > 0.001f) {
			return;
		}
		if (ost == OffsetScaleType.OnlyZoomOut && add < -0.001f) {
			return;
		}
		BoxCollider collider = GetComponent<BoxCollider> ();
		// Both edges move, hence add*2: at 1136x640 with percent 1 the size grows by 176.
		collider.size = new Vector3 (collider.size.x + add * 2 * percent, collider.size.y, collider.size.z);
	}
}
