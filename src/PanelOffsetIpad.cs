/*
 * Shifts this object once in landscape on screens narrower than 3:2, moving it horizontally and
 * optionally vertically by the gap between the screen and a 960x640 area scaled to fit it.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
/// <summary>
/// 修改Label位置 上下 左右 ipad等比缩放
/// </summary>
public class PanelOffsetIpad : MonoBehaviour {
	[Obfuscation(Exclude=true)]
	public bool isTop = false;
	[Obfuscation(Exclude=true)]
	public bool isScale = false;
	[Obfuscation(Exclude=true)]
	public bool isChangeX = true;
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
		// On such screens add is negative and addY positive: at 2048x1536, add =
		// (2048-2304)/2*640/1536 ≈ -53.3 and addY = (1536-1365.3)/2*960/2048 = 40.
		float add = ((Screen.width - 960.0f * ((float)Screen.height / 640.0f)) / 2.0f) * 640.0f / (float)Screen.height;
		float addY = ((Screen.height - 640.0f * ((float)Screen.width / 960.0f)) / 2.0f) * 960.0f / (float)Screen.width;
		if (((float)Screen.width / (float)Screen.height) < 1.5f) {
			// With isChangeX set, isLeft subtracts the negative add, so x moves right by
			// 53.3*percent, while the other side moves left.
			if(isChangeX){
				if (isLeft) {
					transform.localPosition = new Vector3 (transform.localPosition.x - add*percent, transform.localPosition.y, transform.localPosition.z);
				} else {
					transform.localPosition = new Vector3 (transform.localPosition.x + add* percent, transform.localPosition.y, transform.localPosition.z);
				}
			}
			// The y shift needs isScale; isTop moves the object up by addY*percent, and otherwise
			// it moves down.
			if(isTop && isScale){
				transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y+ addY * percent, transform.localPosition.z);
			}else if(!isTop && isScale){
				transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y- addY * percent, transform.localPosition.z);
			}
		}
	}
}
