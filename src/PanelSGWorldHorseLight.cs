/*
 * Shows world announcements one at a time, each for mTime seconds. AddWorldHorseLight queues text
 * and starts the display when idle. Update counts time, and OnShowMsgFinish then either shows the
 * next queued line or plays the exit animation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class PanelSGWorldHorseLight : MonoBehaviour 
{
    [Obfuscation(Exclude = true)]
    public UILabel labelMsg;
    [Obfuscation(Exclude = true)]
    public UISprite spriteBG;
    [Obfuscation(Exclude = true)]
    public GameObject ico;

    [Obfuscation(Exclude = true)]
    public List<string> defaultWorldHorseLights = new List<string>();

    float timer = 0;

    bool isPlaying = false;

    public float mTime = 3;
    /// <summary>
    /// mTime becomes 5 seconds once two or more lines are waiting, else 10. It also applies to the
    /// line already on screen, since Update reads it every frame.
    /// </summary>
    public void AddWorldHorseLight(string content)
    {
        defaultWorldHorseLights.Add(content);
        if (defaultWorldHorseLights.Count >= 2)
        {
            mTime = 5;
        }
        else
        {
            mTime = 10;
        }
        if (isPlaying == false)
        {
            ShowWorldHorseMsg();
        }
    }

	// show hourse light
	public void ShowWorldHorseMsg()
    {
        animation.Rewind();
        int count = defaultWorldHorseLights.Count;
        // With an empty queue nothing changes, including isPlaying.
        if (count > 0)
        {        
            spriteBG.gameObject.SetActive(true);
            labelMsg.text = defaultWorldHorseLights[0];
            defaultWorldHorseLights.RemoveAt(0);

            animation.Play("WorldHorseShow");

            isPlaying = true;
            timer = 0;
        }
    }

    void Update()
    {
        if (isPlaying)
        {
            timer += Time.deltaTime;
            // With mTime at 10, the line advances on the first frame after 10 seconds and the
            // timer restarts from zero.
            if (timer > mTime)
            {
                timer = 0;
                OnShowMsgFinish();
            }
        }
    }

    [Obfuscation(Exclude = true)]
    public void OnShowMsgFinish()
    {
        if (isPlaying)
        {
            if (defaultWorldHorseLights.Count > 0)
            {
                ShowWorldHorseMsg();
                isPlaying = true;
            }
            else
            {
                if (isPlaying)       
                {
                    OnHideMsg();
                }
            }
        }
    }

    [Obfuscation(Exclude = true)]
    void OnHideMsg()
    {
        animation.Rewind();
        animation.Play("WorldHorseOut");

        // Clearing isPlaying stops the Update timer until the next AddWorldHorseLight.
        isPlaying = false;
        spriteBG.gameObject.SetActive(false);        
    }
}
