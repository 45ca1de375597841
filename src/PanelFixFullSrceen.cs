/*
 * Stretches this object's x scale to the screen's width-to-height ratio once the screen is
 * landscape, polling each frame until then.
 */
using UnityEngine;
using System.Collections;

public class PanelFixFullSrceen : MonoBehaviour {
	
	void Start () {
		if (Screen.width < Screen.height) {
			StartCoroutine(WaitForLandscape());
		} else {
			FixScale();
		}
	}

	private IEnumerator WaitForLandscape(){
		while (Screen.width < Screen.height) {
			yield return null;
		}
		FixScale ();
	}
	private void FixScale(){
		float width = (float)Screen.width / (float)Screen.height;
		if (Main.isHKVersion) {
			// On the HK version with y scale strictly between 1.1 and 2048, x is rebuilt as
			// y*2.1666667 up to that ratio, or as x*2.1666667/1.78125 beyond it.
			if (transform.localScale.y > 1.1f && transform.localScale.y < 2048) {
				if(width <= 2.1666667f){
					transform.localScale = new Vector3 (transform.localScale.y * 2.1666667f, transform.localScale.y, transform.localScale.z);
				}else{
					transform.localScale = new Vector3 (transform.localScale.x / 1.78125f * 2.1666667f, transform.localScale.y, transform.localScale.z);
				}
				return;
			}
		}
		// Below ratio 1.78125, x is kept, except on the HK version outside that y range.
		if (width < 1.78125f) {
			if (Main.isHKVersion && (transform.localScale.y < 1.1f || transform.localScale.y > 2048)) {
				transform.localScale = new Vector3 (transform.localScale.x / 1.78125f * 2.1666667f, transform.localScale.y, transform.localScale.z);
			}
			return;
		}
		// Otherwise x grows by ratio/1.78125, so 2436x1125 (ratio about 2.165) multiplies it by
		// about 1.216.
		width = width / 1.78125f;
		transform.localScale = new Vector3 (transform.localScale.x * width, transform.localScale.y, transform.localScale.z);
	}
}
