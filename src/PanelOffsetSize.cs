/*
 * Widens or narrows this object's x scale to make up for the difference between the screen's
 * aspect ratio and a 960x640 layout. If the screen starts in portrait, it waits for landscape
 * before measuring.
 */
using UnityEngine;
using System.Collections;

public class PanelOffsetSize : MonoBehaviour {

    public OffsetScaleType ost;
    /// <summary>
    /// 偏置大小比例
    /// </summary>
    public float percent = 1.0f;

	void Start () {

        if (Screen.width < Screen.height)
        {
            StartCoroutine(DelayMd()); 
        }
        else
        {
            ChangeScal();
        }
		
	}

    IEnumerator DelayMd()
    { 
        while(Screen.width < Screen.height)
        {
            yield return null;
        }
        ChangeScal();
    }

    void ChangeScal()
    {
        // Gives the horizontal surplus per side in 640-high units. On 1136x640 that is
        // (1136-960)/2 = 88, so x scale grows by 176 at percent 1. On 1024x768 it is
        // (1024-1152)/2*(640/768) ≈ -53.3.
        float offset = (Screen.width - 960 *(Screen.height/640f)) / 2 * (640f / Screen.height);
        // OnlyZoomIn ignores positive offsets and OnlyZoomOut ignores negative ones.
        if (ost == OffsetScaleType.OnlyZoomIn && offset > 0.001f)
            return;
        if (ost == OffsetScaleType.OnlyZoomOut && offset < -0.001f)
            return;

        this.transform.localScale = new Vector3(transform.localScale.x + offset * 2 * percent, transform.localScale.y, transform.localScale.z);
    }
	
}
