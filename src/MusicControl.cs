/*
 * Plays background music through one AudioSource and switches clips with a fade driven from
 * Update. Each Play…BGM method records the current clip as outgoing and the requested clip as
 * incoming, then startFade resets the fade state. Update lowers the volume to 0.1, swaps in the
 * new clip once, and raises the volume back to full.
 */
using System.Reflection;
using UnityEngine;

[ObfuscationAttribute(Exclude = true)]
public class MusicControl : MonoBehaviour
{
    public AudioSource musicSource;
    public AudioClip normalBGM;
    public AudioClip battleBGM;
    public AudioClip loginBGM;
    public AudioClip winBGM;
    public AudioClip loseBGM;
    public AudioClip choubaobaoBGM;
    private float MAX_MUSIC_VOLUMN = 1.0f;

    private bool isFading = false;
    private AudioClip track0 = null; // 原先播放的BGM
    private AudioClip track1 = null; // 要淡出的BGM
    private AudioClip track2 = null; // 要淡入的BGM
    private float track1Volumn = 1; // 音量：完全播放
    private float track2Volumn = 0;
    private bool track2Playing = false;

    private void Start()
    {
        // Registers this instance in a static field on Main.
        Main.gMusicControl = this;

        musicSource.clip = loginBGM;
        loginBGM = null;
        musicSource.volume = MAX_MUSIC_VOLUMN;
        // The login clip starts only when Main.NoConnection() returns false.
        if (!Main.NoConnection())
        {
            musicSource.Play();
        }
        // track0 names normalBGM even though the login clip is assigned.
        track0 = normalBGM;
        track1 = null;
        track2 = null;
    }

    void Update()
    {
        if (isFading)
        {
            fadeOut(); // 淡出BGM
            // At 60 fps fadeOut subtracts 2/60 per frame, so volume falls from 1.0 to 0.1 in about
            // 27 frames, roughly 0.45 s.
            if (track1Volumn <= 0.1f)
            {
                // 如果淡出BGM音量小于阈值，开始淡入
                if (!track2Playing)
                {
                    track2Playing = true;
                    // 淡入BGM
                    musicSource.clip = track2;
                    musicSource.Play();
                    // track0 now names the playing clip, so the next request fades this one out.
                    track0 = track2;
                }

                fadeIn();
            }
        }
    }

    public void PlayBattleBGM()
    {
        // During fade-out the assigned clip is still the old one, so calling again restarts the
        // fade from full volume.
        if (musicSource.clip != battleBGM)
        {
            track1 = track0;
            track2 = battleBGM;
            musicSource.loop = true;
            startFade();
        }
    }

    public void PlayNormalBGM()
    {
        if (musicSource.clip != normalBGM)
        {
            track1 = track0;
            track2 = normalBGM;
            musicSource.loop = true;
            startFade();
        }
    }

    public void PlayWinBGM()
    {
        if (musicSource.clip != winBGM)
        {
            track1 = track0;
            track2 = winBGM;
            // Win and lose clips play once instead of looping.
            musicSource.loop = false;
            startFade();
        }
    }

    public void PlayLoseBGM()
    {
        if (musicSource.clip != loseBGM)
        {
            track1 = track0;
            track2 = loseBGM;
            musicSource.loop = false;
            startFade();
        }
    }

    public void PlayChouBaoBaoBGM()
    {
        if (musicSource.clip != choubaobaoBGM)
        {
            track1 = track0;
            track2 = choubaobaoBGM;
            musicSource.loop = true;
            startFade();
        }
    }

    private void startFade()
    {
        isFading = true;
        track1Volumn = MAX_MUSIC_VOLUMN;
        track2Volumn = 0;
        track2Playing = false;
    }

    private void fadeIn()
    {
        if (track2Volumn < MAX_MUSIC_VOLUMN)
        {
            // Volume drops from 0.1 to about 0.03 on the first frame, then reaches full after
            // roughly 0.5 s; isFading clears on the following frame.
            track2Volumn += MAX_MUSIC_VOLUMN * Time.deltaTime * 2;
            musicSource.volume = Mathf.Min(MAX_MUSIC_VOLUMN, track2Volumn);
        }
        else
        {
            isFading = false;
        }
    }

    private void fadeOut()
    {
        // Volume stays at the 0.1 threshold until fadeIn overwrites it.
        if (track1Volumn > 0.1f)
        {
            track1Volumn -= MAX_MUSIC_VOLUMN * Time.deltaTime * 2;
            musicSource.volume = Mathf.Max(0.0f, track1Volumn);
        }
    }
}
