/*
 * Builds and drives one clickable server entry in a server list. NewInstance clones a prefab under
 * a given root and then assigns the serverList property, whose setter fills the labels and state
 * light. When UserSystem.loginedAccountLvAndHeadicon has a record for that server id, the setter
 * also fills a self-info block with head icon, frame, diamond badges, stars and level digits.
 * OnClick checks the entry's radio checkbox, stores the server as the login panel's selection and
 * attaches a HidePopup aimed at the server list panel.
 */
using UnityEngine;
using System;

public class OneServerInfo : MonoBehaviour {

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UISprite spriteStateIcon;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UISprite spriteSelfInfoFrame;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UISprite zuan01,zuan02,zuan03;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel labelId;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UILabel labelName;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public UITexture texIcon;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public GameObject goSelfInfo;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public GameObject star;

    /// <summary>
    /// Backing field for the serverList setter, which does nothing when given a value equal to this
    /// one.
    /// </summary>
    private ServerList _serverList;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    [System.Reflection.ObfuscationAttribute(Exclude = false, Feature = "ExcludeMethodName")]
    public UICheckbox cbSelect;

    /// <summary>
    /// Grid whose UISprite children show the account level, one digit per child in child order.
    /// </summary>
    public UIGrid lvGrid;

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public ServerList serverList
    {
        set
        {
            if(_serverList != value)
            {
                // Every entry under the same grandparent transform shares one radio group, so the
                // entry must already be parented two levels below that root when this runs.
                cbSelect.radioButtonRoot = transform.parent.parent;
                _serverList = value;
                // A higher id gives a smaller number, e.g. id 5 gives "OneServerInfo2147483642";
                // while the numbers keep ten digits, name order puts newer servers first.
                name = "OneServerInfo" + (int.MaxValue - _serverList.id).ToString();
                // The state number is appended as is, e.g. state 2 selects sprite "stateLight2".
                spriteStateIcon.spriteName = "stateLight" + _serverList.state;
                labelId.text = _serverList.id.ToString() + Main._8kry._mIjp("MSG_LOGIN_SERVER_AREA");
                labelName.text = _serverList._DawR;
                if(UserSystem.loginedAccountLvAndHeadicon.ContainsKey(_serverList.id))
                {
                    goSelfInfo.SetActive(true);
                    string info = UserSystem.loginedAccountLvAndHeadicon[_serverList.id];
                    Logger.LogInfo(info);
                    // The record is colon-separated and read as level, head icon number, frame id
                    // and star count; any other field count leaves the self-info block shown but
                    // unfilled, and non-numeric fields make Convert.ToInt32 throw.
                    string[] arr = info.Split(':'); 
                    if(arr.Length == 4)
                    {
						int frameID = Convert.ToInt32(arr[2]);
						int star = Convert.ToInt32(arr[3]);
                        // The head image name is built from field 1, e.g. "3" gives
                        // "charhead3.png"; the fifth argument is true only when the server state
                        // is 0.
                        ResourceManager.LoadImage("CharHead","charhead"+arr[1]+".png",texIcon, new Rect(0f, 0f, 1f, 1f), _serverList.state == 0, false, null, null);
                        // Frame tiers: 0 gives Frame0, 1–2 Frame1, 3–5 Frame2, 6–9 Frame3, 10 and
                        // up Frame4. Inside a tier, higher ids show more diamonds of that tier's
                        // sprite, e.g. 8 shows two "zuan3" and 13 shows three "zuan4". The first
                        // id of a tier and ids above 13 show none, and a negative id leaves the
                        // frame sprite unchanged. Diamonds are only ever switched on here.
                        if (frameID == 0) {
                            spriteSelfInfoFrame.spriteName = "Frame0";
						} else if (frameID == 1 || frameID == 2) {
                            if(frameID == 2)
                            {
                                zuan01.spriteName = "zuan1";
                                zuan01.gameObject.SetActive(true);
                            }
	                        spriteSelfInfoFrame.spriteName = "Frame1";
						}else if (frameID == 3 || frameID == 4 || frameID == 5) {
                            if(frameID == 4)
                            {
                                zuan01.spriteName = "zuan2";
                                zuan01.gameObject.SetActive(true);
                            }
                            else if(frameID == 5)
                            {
                                zuan01.spriteName = "zuan2";
                                zuan02.spriteName = "zuan2";
                                zuan01.gameObject.SetActive(true);
                                zuan02.gameObject.SetActive(true);
                            }
	                        spriteSelfInfoFrame.spriteName = "Frame2";
						}else if (frameID >= 6 && frameID < 10) {
                            if(frameID == 7)
                            {
                                zuan01.spriteName = "zuan3";
                                zuan01.gameObject.SetActive(true);
                            }
                            else if(frameID == 8)
                            {
                                zuan01.spriteName = "zuan3";
                                zuan02.spriteName = "zuan3";
                                zuan01.gameObject.SetActive(true);
                                zuan02.gameObject.SetActive(true);
                            }
                            else if(frameID == 9)
                            {
                                zuan01.spriteName = "zuan3";
                                zuan02.spriteName = "zuan3";
                                zuan03.spriteName = "zuan3";
                                zuan01.gameObject.SetActive(true);
                                zuan02.gameObject.SetActive(true);
                                zuan03.gameObject.SetActive(true);
                            }
	                        spriteSelfInfoFrame.spriteName = "Frame3";
						}else if (frameID >= 10) {
                            if(frameID == 11)
                            {
                                zuan01.spriteName = "zuan4";
                                zuan01.gameObject.SetActive(true);
                            }
                            else if(frameID == 12)
                            {
                                zuan01.spriteName = "zuan4";
                                zuan02.spriteName = "zuan4";
                                zuan01.gameObject.SetActive(true);
                                zuan02.gameObject.SetActive(true);
                            }
                            else if(frameID == 13)
                            {
                                zuan01.spriteName = "zuan4";
                                zuan02.spriteName = "zuan4";
                                zuan03.spriteName = "zuan4";
                                zuan01.gameObject.SetActive(true);
                                zuan02.gameObject.SetActive(true);
                                zuan03.gameObject.SetActive(true);
                            }
	                        spriteSelfInfoFrame.spriteName = "Frame4";
						}
                        // this.star is the GameObject field, while the bare star is the parsed
                        // count; a count of 3 shows children 0–2 and hides 3–6, so the object
                        // needs at least seven children.
                        for(int i = 0;i < 7;++i){
                            this.star.transform.GetChild(i).gameObject.SetActive(star > i);
                        }
                        int lv = Convert.ToInt32(arr[0]);
                        // Passing true includes inactive children, so digit sprites hidden for an
                        // earlier, longer level are found again.
                        UISprite[] allLv = lvGrid.transform.GetComponentsInChildren<UISprite>(true);
                        // Level 45 gives the chars '4' and '5', which select "number4" and
                        // "number5"; sprites past the digit count are hidden.
                        char[] lvArray = lv.ToString().ToCharArray();
                        for(int i = 0;i < allLv.Length;++i)
                        {
                            if(i < lvArray.Length)
                            {
                                allLv[i].spriteName = "number" + lvArray[i];
                                allLv[i].MakePixelPerfect();
                                allLv[i].gameObject.SetActive(true);
                            }
                            else
                                allLv[i].gameObject.SetActive(false);
                        }
                        lvGrid.repositionNow = true;
                        // Shifts the grid 7.5 units right for each digit under ten: two digits
                        // give x = -40 + 8 × 7.5 = 20.
                        lvGrid.transform.localPosition = new Vector3(-40 + (10 - lvArray.Length)*7.5f,-29,0);
                    }
                }
                else
                {
                    // With no record for this server the self-info block is hidden.
                    goSelfInfo.SetActive(false);
                }
            }
        }
    }


    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    void OnClick()
    {
        // Checking the box unchecks the other entries in the shared radio group.
        cbSelect.isChecked = true;
        Main.panelSGLogin.selectServer = _serverList;
        // A new HidePopup is added on every click and given the server list panel and tween group
        // 1.
        HidePopup pg = gameObject.AddComponent<HidePopup>();
        pg.mainPanel = PanelServerList.instance.gameObject;
        pg.tweenGroup = 1;
    }

    public static OneServerInfo NewInstance(GameObject root, ServerList server)
    {
        // Loads the prefab from Resources on every call. The parent must be set before serverList,
        // because the setter reads transform.parent.parent. When the clone lacks this component it
        // is destroyed and null is returned.
        GameObject go = GameObject.Instantiate(Resources.Load("Static/Prefab/OneServerInfo") as GameObject, new Vector3(0, 0, 5), Quaternion.identity) as GameObject;
        go.transform.parent = root.transform;
        go.transform.localPosition = new Vector3(0, 0, -10);
        go.transform.localScale = Vector3.one;
        OneServerInfo info = go.GetComponent<OneServerInfo>();
        if(info != null)
        {
            info.serverList = server;
        }
        else
        {
            Logger.LogWarning("OneServerInfo==null");
            GameObject.Destroy(go);
        }
        return info;
    }
}
