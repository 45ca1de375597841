/*
 * Plays queued scrolling announcements one at a time from a static queue. AddHorseLight appends
 * messages and nudges the panel, and PlayOneHorseLight dequeues the first entry and either shows
 * the background or goes straight to the message. OnShowBgDone, OnShowMsgDone and OnHideBgDone
 * continue the chain until the queue empties and the panel hides. When idle, a timed coroutine
 * enqueues a random entry from Main.instance.mHorseLightMsgs.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelSGHorseLight : MonoBehaviour 
{
	[Obfuscation(Exclude = true)]
	public UILabel msg;
	[Obfuscation(Exclude = true)]
	public UISprite icon;
    [Obfuscation(Exclude = true)]
    public GameObject bgGo;
    [Obfuscation(Exclude = true)]
    public GameObject horseLightGo;

    float upTime;
    float showSpeed = 1f;
    string oldmsg = string.Empty;

    public class OneHorseLight
    {
        public string horseLightMsg;
        public string iconName;

        public OneHorseLight(string _msg, string _icon)
        {
            horseLightMsg = _msg;
            iconName = _icon;
        }
        public OneHorseLight(string _msg)
        {
            horseLightMsg = _msg;
            iconName = string.Empty;
        }
    }

    /// <summary>
    /// Static, so messages added before Start are kept and played later.
    /// </summary>
    static List<OneHorseLight> horseLights = new List<OneHorseLight>();

    static PanelSGHorseLight instance = null;

    /// <summary>
    /// icons needs at least msgs.Count entries, since it is read at the same index.
    /// </summary>
    public static void AddHorseLight(List<string> msgs, List<string> icons)
    {
        for (int i = 0; i < msgs.Count; i++)
        {
            horseLights.Add(new OneHorseLight(msgs[i], icons[i]));
        }
        if (instance != null)
        {
            // Does nothing while a message is already showing; the new entries wait in the queue.
            instance.PlayOneHorseLight();
        }
    }
    public static void AddHorseLight(List<string> msgs)
    {
        for (int i = 0; i < msgs.Count; i++)
        {
            horseLights.Add(new OneHorseLight(msgs[i]));
        }
        if (instance != null)
        {
            instance.PlayOneHorseLight();
        }
    }
    public static void AddHorseLight(string msg)
    {        
        horseLights.Add(new OneHorseLight(msg));
        if (instance != null)
        {
            instance.PlayOneHorseLight();
        }
    }

    /// <summary>
    /// Resetting isLight lets the next AddHorseLight start playback again.
    /// </summary>
    public void ClearHorseLight()
    {
        horseLights.Clear();
        bgGo.SetActive(false);
        horseLightGo.SetActive(false);
        isLight = false;
    }

    /// <summary>
    /// Picks the clip by how many messages are still waiting: under 15 plays X1, 15 to 24 plays X2,
    /// 25 to 34 plays X3, and anything more plays X4, so 20 waiting plays X2.
    /// </summary>
    void OnSetMsg()
    {
        animation.Rewind();
        int count = horseLights.Count;
        if (count < 15)
        {
            animation.Play("HorseLightShowOneMsgX1");
        }
        else if (count < 25)
        {
            animation.Play("HorseLightShowOneMsgX2");
        }
        else if (count < 35)
        {
            animation.Play("HorseLightShowOneMsgX3");
        }
        else
        {
            animation.Play("HorseLightShowOneMsgX4");
        }
    }

    /// <summary>
    /// Set while a sequence runs, from the first dequeue until OnHideBgDone.
    /// </summary>
    bool isLight = false;
    public void PlayOneHorseLight()
    {
        if(!isLight && horseLights.Count > 0)
        {
            isLight = true;
            if (gameObject.activeSelf == false)
            {
                gameObject.SetActive(true);
            }

            OneHorseLight oneHorseLight = horseLights[0];
            horseLights.RemoveAt(0);            

            msg.text = oneHorseLight.horseLightMsg;
            oldmsg = oneHorseLight.horseLightMsg;

            // A visible background skips the show-background step.
            if (bgGo.activeSelf)
            {
                OnSetMsg();
            }
            else
            {
                animation.Rewind();
                animation.Play("HorseLightShowBG");
            }
        }
    }

    [Obfuscation(Exclude = true)]
    void OnShowBgDone()
    {
        OnSetMsg();
    }

    [Obfuscation(Exclude = true)]
    void OnShowMsgDone()
    {
        if (horseLights.Count > 0)
        {
            OneHorseLight oneMsg = horseLights[0];
            horseLights.RemoveAt(0);

            msg.text = oneMsg.horseLightMsg;
            OnSetMsg();              
        }
        else
        {
            animation.Rewind();
            animation.Play("HorseLightHide");
        }

    }

    [Obfuscation(Exclude = true)]
    void OnHideBgDone()
    {
        // If isLight is still false after this call, the queue was empty, so the idle timer
        // restarts.
        isLight = false;
        PlayOneHorseLight();
        if (!isLight && Main.instance.mHorseLightMsgs.Count > 0)
        {
            // Stopping by name first keeps a single Test timer running.
            StopCoroutine("Test");
            StartCoroutine("Test");
        }
    }

    void Start()
    {
        instance = this;
        StartCoroutine("Test");
    }
    protected IEnumerator Test()
    {
        yield return new WaitForSeconds(60);
        if (Main.instance.mHorseLightMsgs.Count > 0)
        {
            // Random.Range over ints excludes the top, so 3 entries give index 0, 1 or 2.
            AddHorseLight(Main.instance.mHorseLightMsgs[UnityEngine.Random.Range(0,Main.instance.mHorseLightMsgs.Count)]);
        }
    }
}
