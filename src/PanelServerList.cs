/*
 * Builds a server picker. OnEnable fills one grid with selectors for recently used servers, for
 * each id group and for recommended servers, and OnDisable clears both grids. ShowServer rebuilds
 * the second grid for a chosen selector index through ShowServerGrids, which creates every
 * matching entry hidden and then reveals the entries in batches across frames. Both Start and the
 * end of ShowServerGrids reset the horizontal clip offset of the two draggable panels once layout
 * has had time to settle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

public class PanelServerList : MonoBehaviour 
{
    /// <summary>
    /// Keyed by group index, plus -2 for the recommended selector; the -1 recent selector is not
    /// stored. The map is cleared on disable, so re-enabling does not add duplicate keys.
    /// </summary>
    public Dictionary<int, OneServerSelect> mAllServerSelects = new Dictionary<int, OneServerSelect>();

    [Obfuscation(Exclude = true)]
    public UIGrid gridServerSelect;
    [Obfuscation(Exclude = true)]
    public UIGrid gridServerInfo;
    [Obfuscation(Exclude = true)]
    public UIDraggablePanel dpSelects;
    [Obfuscation(Exclude = true)]
    public UIDraggablePanel dpServerInfos;
    [Obfuscation(Exclude = true)]
    public UILabel currentLabel;

    public static PanelServerList instance = null;

    protected void OnEnable()
    {
        instance = this;
        // Adds a single recent-login selector (index -1) if any listed server appears in the saved
        // login data; break keeps it to one.
        foreach (ServerList serverList in Main._8kry.gServerList.Values)
        {
            if (UserSystem.loginedAccountLvAndHeadicon.ContainsKey(serverList.id))
            {
                OneServerSelect.NewInstance(gridServerSelect.gameObject, -1);
                break;
            }
        }

        foreach (ServerList serverList in Main._8kry.gServerList.Values)
        {
            // Integer division groups ids by tens, so ids 3 and 7 go to group 0 and id 15 goes to
            // group 1.
            int index = serverList.id / 10;
            if (!mAllServerSelects.ContainsKey(index))
            {             
                OneServerSelect oneServerSelect = OneServerSelect.NewInstance(gridServerSelect.gameObject, index);//添加服务器类型
                mAllServerSelects.Add(index, oneServerSelect);
            }

        }

        // 添加推荐服务器
        foreach (ServerList serverList in Main._8kry.gServerList.Values)
        {
            // Only the first recommended server adds the -2 selector, which starts checked.
            if (serverList.recommend == 1)
            {
                OneServerSelect oneServerSelect = OneServerSelect.NewInstance(gridServerSelect.gameObject, -2);
                mAllServerSelects.Add(-2, oneServerSelect);                
                oneServerSelect.cbSelect.isChecked = true;
                break;
            }
        }

        gridServerSelect.repositionNow = true;
    }

    void OnDisable()
    {
        Tools.ClearChildren(gridServerSelect.transform);
        gridServerSelect.repositionNow = true;

        Tools.ClearChildren(gridServerInfo.transform);
        gridServerInfo.repositionNow = true;

        mAllServerSelects.Clear();
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void ShowServer(int index)
    {
        // Stopping the previous run first keeps an old coroutine from adding entries to the grid
        // just cleared.
        StopCoroutine("ShowServerGrids");
        Tools.ClearChildren(gridServerInfo.transform);
        gridServerInfo.Reposition(true);

        StartCoroutine("ShowServerGrids", index);
    }

    protected IEnumerator ShowServerGrids(int index)
    {
        // 记录所有的待定list
        Dictionary<int, List<OneServerInfo>> gServerListScroll = new Dictionary<int, List<OneServerInfo>>();

        // Every scroll value gets a key, even if none of its servers match.
        foreach (ServerList serverList in Main._8kry.gServerList.Values)
        {
            if (!gServerListScroll.ContainsKey(serverList.scroll))
            {
                gServerListScroll.Add(serverList.scroll, new List<OneServerInfo>());
            }

            // 添加推荐服务器
            if (index == -2 && serverList.recommend == 1)
            {
                OneServerInfo oneServerInfo = OneServerInfo.NewInstance(gridServerInfo.gameObject, serverList);
                gServerListScroll[serverList.scroll].Add(oneServerInfo);
                oneServerInfo.gameObject.SetActive(false);
            }
            else if (UserSystem.loginedAccountLvAndHeadicon.ContainsKey(serverList.id) && index == -1)
            {
                // 最近登陆
                OneServerInfo oneServerInfo = OneServerInfo.NewInstance(gridServerInfo.gameObject, serverList);                
                gServerListScroll[serverList.scroll].Add(oneServerInfo);
                oneServerInfo.gameObject.SetActive(false);
            }
            else
            {
                // This branch is also reached for -1 and -2 when their checks fail, and the range
                // then starts at a negative id. For index 3 it covers ids from 3 ×
                // SERVER_COUNT_PER_PAGE up to just below 4 ×. Selector indexes come from id / 10,
                // so a group lists its own servers only when both divide ids the same way.
                int idTemp = index * Main.SERVER_COUNT_PER_PAGE;
                if (serverList.id >= idTemp && serverList.id < idTemp + Main.SERVER_COUNT_PER_PAGE)
                {
                    OneServerInfo oneServerInfo = OneServerInfo.NewInstance(gridServerInfo.gameObject, serverList);
                    gServerListScroll[serverList.scroll].Add(oneServerInfo);
                    oneServerInfo.gameObject.SetActive(false);
                }
            }
        }

        // Expects scroll key 0 whenever any key exists, and shows its entries at once. The rest
        // come from key -1 in batches, so any other scroll value would make the -1 lookup throw
        // once -1 is removed.
        if (gServerListScroll.Count > 0)
        {
            foreach (OneServerInfo oneServerInfo in gServerListScroll[0])
            {
                if (oneServerInfo.gameObject)
                {
                    oneServerInfo.gameObject.SetActive(true);
                }
            }
            gServerListScroll.Remove(0);

            while (gServerListScroll.Count > 0)
            {


                gridServerInfo.repositionNow = true;
                // Shows how many scroll groups are still pending.
                currentLabel.text = gServerListScroll.Count.ToString();

                int count = 0;
                foreach (OneServerInfo oneServerInfo in gServerListScroll[-1])
                {

                    if (oneServerInfo.gameObject)
                    {
                        oneServerInfo.gameObject.SetActive(true);
                    }

                    // The test runs after the entry is activated, so a full batch shows and
                    // removes SERVER_COUNT_PER_PAGE + 1 entries. With a page size of 10, 25
                    // entries come out as 11, 11, then 3.
                    if (count++ >= Main.SERVER_COUNT_PER_PAGE)
                    {
                        break;
                    }
                }

                gServerListScroll[-1].RemoveRange(0, count);

                if (gServerListScroll[-1].Count <= 0)
                {
                    gServerListScroll.Remove(-1);
                }
                // The short wait spreads large lists over several frames.
                yield return new WaitForSeconds(0.01f);
            }


        }

        dpSelects.RestrictWithinBounds(false);
        dpServerInfos.RestrictWithinBounds(false);
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.1f);
        // Zeroes the x component of the clip range and keeps y, z and w.
        dpSelects.panel.clipRange = new Vector4(0, dpSelects.panel.clipRange.y, dpSelects.panel.clipRange.z, dpSelects.panel.clipRange.w);
        dpServerInfos.panel.clipRange = new Vector4(0, dpServerInfos.panel.clipRange.y, dpServerInfos.panel.clipRange.z, dpServerInfos.panel.clipRange.w);
    }

    IEnumerator Start()
    {
        // Runs the same reset as the end of ShowServerGrids, once, after the first frame.
        yield return null;
        dpSelects.RestrictWithinBounds(false);
        dpServerInfos.RestrictWithinBounds(false);
        yield return null;
        yield return new WaitForSeconds(0.1f);
        dpSelects.panel.clipRange = new Vector4(0, dpSelects.panel.clipRange.y, dpSelects.panel.clipRange.z, dpSelects.panel.clipRange.w);
        dpServerInfos.panel.clipRange = new Vector4(0, dpServerInfos.panel.clipRange.y, dpServerInfos.panel.clipRange.z, dpServerInfos.panel.clipRange.w);
    }
}
