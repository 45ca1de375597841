/*
 * Finds asset lines not yet versioned across every package type and fetches them one at a time
 * through Unity's cache. Each finished line's version is recorded in PlayerPrefs, so later runs
 * skip it. _eState, the size counters, _w and _myContent hold the pass's progress in fields while
 * it runs, and the pass ends by calling Main._qQQO.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class PanelDownloadAndLoading : MonoBehaviour
{
    /// <summary>
    /// Downloads the asset lines that are not versioned yet, then loads, then connects: the
    /// connection sends the login, whose answers go on with LoadMainMenu.
    /// </summary>
    private IEnumerator prepare()
    {
        _eState = State.Start;
        downloadSize = 0;
        downloaded = 0;
        List<PanelSGLogin.AssetContent> pending = new List<PanelSGLogin.AssetContent>();
        foreach (List<PanelSGLogin.AssetContent> contents in PanelSGLogin.abContents.Values)
        {
            foreach (PanelSGLogin.AssetContent content in contents)
            {
                if (!content.isVersioned)
                {
                    pending.Add(content);
                    // downloadSize is the total of the pending sizes, and downloaded grows by each
                    // size as its line finishes.
                    downloadSize += content.size;
                }
            }
        }

        if (pending.Count > 0)
        {
            _eState = State.Download;
            loadingOrDownloading.text = Main._8kry._mIjp("MSG_LOGIN_DOWNLOADING");
            foreach (PanelSGLogin.AssetContent content in pending)
            {
                _myContent = content;
                _w = WWW.LoadFromCacheOrDownload(content.url, content.version, content.crc);
                yield return _w;
                // The first failure ends the pass with a popup that confirms into Main._oNor;
                // lines finished before it stay marked as versioned.
                if (!string.IsNullOrEmpty(_w.error))
                {
                    Logger.LogWarning("download faild:" + content.Description + " " + _w.error);
                    Main._dOPq(Main._8kry._mIjp("MSG_LOGIN_DOWNLOAD_FAILD"), new MessageBox.OnPopupConfirm(Main._oNor));
                    yield break;
                }
                // The version is kept under the line's url. PlayerPrefs.Save runs only after every
                // pending line has succeeded.
                PlayerPrefs.SetInt(content.url, content.version);
                content.isVersioned = true;
                downloaded += content.size;
            }
            _w = null;
            PlayerPrefs.Save();
        }

        _eState = State.Loading;
        loadingOrDownloading.text = Main._8kry._mIjp("MSG_LOGIN_LOADING");
        loadingStepIn = 0.5f;
        // Waits one frame after showing the loading text, then connects.
        yield return null;

        _eState = State.Connecting;
        Main._qQQO();
    }
}
