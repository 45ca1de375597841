/*
 * On click, shows the loading panel only if the Account object's LV value is at least lv. If there
 * is no Account object, nothing happens.
 */
using UnityEngine;
using System.Reflection;

public class ShowLoading : MonoBehaviour {
    public byte lv = 0;
    [Obfuscation(Exclude=true)]
    void OnClick()
    {
        Logger.LogInfo("ShowLoading:OnClick");
        NetDataObject player = Main._8kry._401g("Account") as NetDataObject;
        if(player!=null && player._KQ0G("LV")>=lv)
        {
            PanelSGLoading.ShowLoading();
        }
    }


}
