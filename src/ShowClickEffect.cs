/*
 * On each click, passes "SG_click_open" to Main._S5zZ and spawns the ClickEffect prefab at the
 * pointer for 0.45 seconds. If a ProcessNetwork(Clone) object exists, it is also notified.
 */
using UnityEngine;
public class ShowClickEffect : MonoBehaviour
{
    static float clickOffset = -1;
    static float clickOffsetDrag;
    void OnClick()
    {
        Main._S5zZ("SG_click_open");
        if (clickOffset <= 0)
        {
            // Computed once and cached in statics: the scale from a 640-high layout to the screen,
            // and the side margin in layout units. On 1136x640 these are 1 and 88.
            clickOffset = Screen.height / 640f;
            clickOffsetDrag = (Screen.width - 960 * clickOffset) / 2 / clickOffset;
        }
        Object obj = Resources.Load("Static/ClickEffect") as GameObject;
        GameObject go = (GameObject)Object.Instantiate(obj, new Vector3(0, 0, 5), Quaternion.identity);
        go.transform.localPosition = new Vector3(0, 0, -10f);
        UISprite s = go.GetComponentInChildren<UISprite>();
        if (s != null)
        {
            go.transform.localScale = new Vector3(0.003125f, 0.003125f, 1f);
            // Converts the pointer from pixels to centred layout units. At 1136x640, a click at
            // (568, 320) maps to (568-480-88, 320-320) = (0, 0).
            s.transform.localPosition = new Vector3(Input.mousePosition.x / clickOffset - 480 - clickOffsetDrag, Input.mousePosition.y / clickOffset - 320, 0f);
            Object.Destroy(go, 0.45f);
        }
        else
        {
            // Without a sprite, the clone is removed at once.
            Object.Destroy(go);
        }

        GameObject twg = GameObject.Find("ProcessNetwork(Clone)");
        if (twg != null)
        {
            twg.GetComponent<DynScirptBehaviour>()._NLSW("ShowClickEffectOnClick");
        }
    }
}
