/*
 * Represents one tab in the server list's group column: a radio checkbox whose label names a group
 * of servers. NewInstance clones the prefab under a root and sets serverIndex, which picks the
 * object name and label. Index -2 is the recommended tab, -1 the player's own servers, and any
 * other index n covers servers n*10 to n*10+9. Activating a tab asks PanelServerList to show that
 * group, and any change of state puts the server scroll list back to its start position and clip
 * range.
 */
using UnityEngine;
using System.Collections.Generic;

public class OneServerSelect : MonoBehaviour {

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel labelName;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UICheckbox cbSelect;

    /// <summary>
    /// Starts at int.MinValue so the first real index always differs from it and fills the label.
    /// </summary>
    private int _serverIndex = int.MinValue;

    public Dictionary<int,OneServerInfo> mAllServerInfos = new Dictionary<int, OneServerInfo>();

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public int serverIndex 
    {
        set
        {
            // Set on every assignment, before the equality check, so the radio group follows the
            // current parent even when the index is unchanged.
            cbSelect.radioButtonRoot = transform.parent.parent;
            if(_serverIndex != value)
            {
                _serverIndex = value;
                if(_serverIndex == -2)
                {
                    name = "OneServerSelect_0";
                    labelName.text = Main._8kry._mIjp("MSG_RECOMMENT_SERVER");
                }
                else if(_serverIndex == -1)
                {
                    name = "OneServerSelect_1";
                    labelName.text = Main._8kry._mIjp("MSG_MY_SERVER");
                }
                else
                {
                    name = "OneServerSelect" + (int.MaxValue - _serverIndex).ToString();
                    // Index 2 gives "20-29"; index 0 would give "0-9", so start is raised to 1,
                    // giving "1-9".
                    int start = _serverIndex * 10;
                    int end = _serverIndex * 10 + 9;
                    if(start == 0)
                        start = 1;
                    labelName.text = start.ToString() + "-" + end + Main._8kry._mIjp("MSG_LOGIN_SERVER_AREA");
                }
            }
        }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    void OnActivate(bool bState)
    { 
        // Only a checked tab asks for its servers to be shown; an unchecked one just switches to
        // the dimmer label colour.
        if (bState) {
            labelName.color = new Color (252/255.0f,218/255.0f,155/255.0f);
            PanelServerList.instance.ShowServer (_serverIndex);
				} else {
            labelName.color = new Color (221/255.0f,188/255.0f,169/255.0f);
        }
        UIDraggablePanel drag = PanelServerList.instance.dpServerInfos;
        drag.ResetPosition();
        drag.transform.localPosition = new Vector3(140,-40,-5);
        UIPanel panel = drag.gameObject.GetComponent<UIPanel>();
        // Restores the clip range saved in orgClipRange, undoing any change made by scrolling.
        panel.clipRange = panel.orgClipRange;
    }

    public static OneServerSelect NewInstance(GameObject root, int index)
    {
        GameObject go = GameObject.Instantiate(Resources.Load("Static/Prefab/OneServerSelect") as GameObject, new Vector3(0, 0, 5), Quaternion.identity) as GameObject;
        go.transform.parent = root.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        OneServerSelect select = go.GetComponent<OneServerSelect>();
        if(select != null)
        {
            select.serverIndex = index;
        }
        else
        {
            Logger.LogWarning("OneServerSelect==null");
            GameObject.Destroy(go);
        }
        return select;
    }
}
