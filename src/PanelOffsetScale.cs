/*
 * Rescales this object once in landscape on screens narrower than 3:2, using the screen ratio
 * relative to 1.5.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
/// <summary>
/// 调整图片缩放
/// </summary>
public class PanelOffsetScale : MonoBehaviour {

	[Obfuscation(Exclude=true)]
	public OffsetScaleType ost = OffsetScaleType.WithZoom;
	[Obfuscation(Exclude=true)]
	public float percent = 1.0f;
	[Obfuscation(Exclude=true)]
	public bool withZ = true;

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
		// rate_ equals width/height divided by 1.5, so 4:3 gives 0.889, and with percent 1 every
		// scaled axis becomes 0.889.
		float rate_ = 0.6666667f/((float)Screen.height/(float)Screen.width);
		if (((float)Screen.width / (float)Screen.height) < 1.5f) {
			float rate = rate_ * percent;
			// Scaling applies when rate_ is at most 0.99 for OnlyZoomIn or WithZoom, or at least
			// 1.01 for OnlyZoomOut or WithZoom, so ratios within 0.01 of 1 stay as they are; withZ
			// false keeps the current z.
			if ((rate_ <= 0.99f && (ost == OffsetScaleType.OnlyZoomIn || ost == OffsetScaleType.WithZoom)) ||
			    (rate_ >= 1.01f && (ost == OffsetScaleType.OnlyZoomOut || ost == OffsetScaleType.WithZoom))) {
				transform.localScale = new Vector3 (rate, rate, withZ?rate:transform.localScale.z);
			}
		}
	}
}
