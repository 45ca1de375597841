/*
 * Two coroutines fetch JSON with WWW and parse it through JsonParser._SqaK. CorGetServerInfo fills
 * abContents, the server list and several GameData values, then picks selectServer. On failure its
 * popup confirms back into GetServerInfo to retry. CorCheckServerState refreshes one server's
 * state and label before going on to DoSwitch.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public partial class PanelSGLogin : MonoBehaviour
{
    /// <summary>
    /// Reads the server info document: servers, asset lines, the update and download settings,
    /// the notice and the version; then selects the last server, or else a recommended one.
    /// </summary>
    IEnumerator CorGetServerInfo()
    {
        // The URL comes from GameData's values or the Config table, and is empty when neither has
        // it.
        WWW www = new WWW(Main._8kry._nRWe("ServerInfoURL", string.Empty));
        yield return www;
        // Called whether or not the request succeeded, before the result is checked.
        Main._jl3e();

        // Null covers an HTTP error, text that is not JSON, and a root that is not an object.
        Hashtable info = string.IsNullOrEmpty(www.error) ? JsonParser._SqaK(www.text) as Hashtable : null;
        if (info == null)
        {
            Logger.LogWarning("GetServerInfo faild:" + www.error);
            Main._dOPq(Main._8kry._mIjp("MSG_LOGIN_SERVERINFO_FAILD"), new MessageBox.OnPopupConfirm(GetServerInfo));
            yield break;
        }

        // The asset lines are cleared only once a valid document is in hand, so a failed fetch
        // keeps the earlier lines.
        abContents.Clear();
        Hashtable assets = info["assets"] as Hashtable;
        if (assets != null)
        {
            foreach (DictionaryEntry entry in assets)
            {
                List<AssetContent> contents = new List<AssetContent>();
                foreach (object line in (ArrayList)entry.Value)
                {
                    // Lines for which ParseAssetCotent returns null are skipped.
                    AssetContent content = ParseAssetCotent((string)line);
                    if (content != null)
                    {
                        contents.Add(content);
                    }
                }
                // Each key must name a PackageType member, or Enum.Parse throws.
                abContents[(ResourceManager.PackageType)Enum.Parse(typeof(ResourceManager.PackageType), (string)entry.Key)] = contents;
            }
        }

        Main._8kry.gServerList.Clear();
        ServerList recommended = null;
        foreach (Hashtable item in (ArrayList)info["servers"])
        {
            ServerList server = new ServerList();
            server.id = Convert.ToInt32(item["id"]);
            server._DawR = (string)item["name"];
            server.IP = (string)item["ip"];
            ArrayList ports = (ArrayList)item["ports"];
            server.ports = new int[ports.Count];
            for (int i = 0; i < ports.Count; i++)
            {
                server.ports[i] = Convert.ToInt32(ports[i]);
            }
            server.state = Convert.ToInt32(item["state"]);
            server.recommend = Convert.ToInt32(item["recommend"]);
            server.scroll = Convert.ToInt32(item["scroll"]);
            // A repeated id replaces the earlier entry, while recommended keeps the first server
            // with recommend 1 in document order.
            Main._8kry.gServerList[server.id] = server;
            if (recommended == null && server.recommend == 1)
            {
                recommended = server;
            }
        }

        Main._8kry._asYv("needUpdate", Convert.ToInt32(info["needUpdate"]));
        Main._8kry._asYv("needRemindDownloadSize", Convert.ToInt32(info["needRemindDownloadSize"]));
        Main._8kry._BZDG("LatestInstaller", (string)info["LatestInstaller"]);
        // A missing serverStateURL becomes empty, which makes CorCheckServerState skip its
        // request.
        Main._8kry.serverStateURL = (string)info["serverStateURL"] ?? string.Empty;
        notice.text = (string)info["notice"];
        verNew.text = (string)info["version"];

        ServerList last;
        // Example: if the saved ServerId is in the new list, that server is chosen. Otherwise the
        // first recommended one is chosen, and that is null when none is recommended.
        selectServer = Main._8kry.gServerList.TryGetValue(Main.ServerId, out last) ? last : recommended;
    }

    /// <summary>
    /// Reads the state of the selected server before entering: a closed server (state 0) stops
    /// the player with its message, any other goes on to DoSwitch.
    /// </summary>
    IEnumerator CorCheckServerState()
    {
        // With no state URL or no selected server, the check is skipped and the switch goes ahead.
        if (string.IsNullOrEmpty(Main._8kry.serverStateURL) || _selectedServer == null)
        {
            DoSwitch();
            yield break;
        }

        // Paired with the Main._jl3e call after the response.
        Main._BJOj(-1, true);
        WWW www = new WWW(Main._8kry.serverStateURL);
        yield return www;
        Main._jl3e();

        Hashtable states = string.IsNullOrEmpty(www.error) ? JsonParser._SqaK(www.text) as Hashtable : null;
        // The states object is keyed by the server id as a string, for example "3".
        Hashtable state = states != null ? states[_selectedServer.id.ToString()] as Hashtable : null;
        if (state == null)
        {
            Logger.LogWarning("CheckServerState faild:" + www.error);
            Main._IRna("MSG_LOGIN_SERVERSTATE_FAILD");
            yield break;
        }

        _selectedServer.state = Convert.ToInt32(state["state"]);
        // Both keys are built from the state number; state 2 gives MSG_LOGIN_SERVER_STATE2 and
        // stateLight2.
        selectServerState.text = Main._8kry._mIjp("MSG_LOGIN_SERVER_STATE" + _selectedServer.state);
        selectServerStateIcon.spriteName = "stateLight" + _selectedServer.state;
        if (_selectedServer.state == 0)
        {
            // The server's message is used as a text key. A closed server stops here without
            // calling DoSwitch.
            Main._dOPq(Main._8kry._mIjp((string)state["message"]));
            yield break;
        }
        DoSwitch();
    }
}
