/*
 * Checks the game's message boxes, toasts and banners, the wait panel, popup closing, effects and
 * music on a freshly started Login scene, reading results back from the scene's objects. Every
 * test begins with Start, which goes through Engine.StartLogin so the world and the game's statics
 * begin anew, and then waits for the login's failure box. Tests then call Main's entry points
 * directly, advance the world with Engine.Frames and inspect labels, sprites, positions and audio
 * sources through Label, Part and Under. Time is counted in frames of 1/30 s, so 30 frames make
 * one game second.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Dialogs, tips, the wait panel, HidePopup, sound and music, on the Login scene.</summary>
[Collection("Engine")]
public class DialogTests
{
    /// <summary>
    /// The Login scene as a new process sees it, with a refused server-info address, so the login
    /// answers with its own one-button dialog; returns once that dialog and the main panel are up.
    /// </summary>
    static void Start(Action prefs = null)
    {
        // Engine.StartLogin runs this callback inside Engine.Reset, after the new PlayerPrefs
        // folder is chosen, so these fields and any caller's prefs are in place before the Login
        // scene loads.
        Engine.StartLogin(() =>
        {
            Main.mAudioSources.Clear();
            Main.mAudioLoopSources.Clear();
            typeof(Main).GetField("lastShowMessageTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0f);
            Main._1AKF = true;
            Main._LDyc = false;
            Main._8kry._BZDG("ServerInfoURL", "http://127.0.0.1:1/serverinfo.json");
            if (prefs != null)
            {
                prefs();
            }
        });
        // Up to 60 game seconds, 1800 frames with a 2 ms sleep each, are allowed because the
        // server-info request fails on a background task and not inside a frame.
        Assert.True(Engine.RunUntil(() => Main.messageBoxGo != null && Main.panelSGLogin.panelMainGo.activeSelf, 60f));
        Engine.Frames(1);
    }

    /// <summary>
    /// Find returns null when any part of the path is missing, so a wrong path fails the test with
    /// a null dereference rather than a false assertion.
    /// </summary>
    static string Label(string path) => Main.messageBoxGo.transform.Find(path).GetComponent<UILabel>().text;
    static GameObject Part(string path) => Main.messageBoxGo.transform.Find(path).gameObject;
    static void Click(string button)
    {
        Part(button).SendMessage("OnClick");
        Engine.Frames(1);
    }
    static GameObject Root => GameObject.Find("LoginUIRoot");
    /// <summary>
    /// Passing true includes inactive objects, so a tip that exists but is hidden still counts.
    /// </summary>
    static T[] Under<T>(GameObject go) where T : Component => go.GetComponentsInChildren<T>(true);

    [Fact]
    public void OneButtonDialogShowsTranslatedTextsRunsItsCallbackAndIsReplacedByTheNext()
    {
        Start();
        GameObject first = Main.messageBoxGo;
        // The login's box hangs under LoginUIRoot at local z -5000; under MainMenuRoot a later
        // test expects -3000.
        Assert.Same(Root.transform, first.transform.parent);
        Assert.Equal(-5000f, first.transform.localPosition.z);
        Assert.Equal("无法获取服务器信息，点击确定重试", Label("Content"));
        Assert.Equal("确定", Label("ButtonOK/Label"));

        // OK runs the login's retry (a wait panel without limit) and closes the box; the retry fails again.
        Part("ButtonOK").SendMessage("OnClick");
        Assert.NotNull(Main.goWaitting);
        Engine.Frames(1);
        // Comparing with == rather than Assert.Null lets the engine's Object equality report a
        // destroyed object as null, as in Unity, while the reference itself stays set.
        Assert.True(first == null);
        Assert.True(Engine.RunUntil(() => Main.messageBoxGo != null));
        Assert.True(Main.goWaitting == null);

        GameObject second = Main.messageBoxGo;
        // Ten frames, a third of a second, let the second box's warning sound end, so the playing
        // source checked below belongs to the new box.
        Engine.Frames(10);
        int confirmed = 0;
        // The new box replaces the open one within a frame; the title key MSG_TIPS comes out as 提示
        // while the plain content and button text are shown as given.
        Main._dOPq("MSG_TIPS", "plain text", "Go", () => confirmed++);
        Engine.Frames(1);
        Assert.True(second == null);
        Assert.Contains(Main.mAudioSources, s => s.isPlaying); // the warning sound
        Assert.Equal(new[] { "提示", "plain text", "Go" }, new[] { Label("Title"), Label("Content"), Label("ButtonOK/Label") });
        Click("ButtonOK");
        Assert.Equal(1, confirmed);
        Assert.True(Main.messageBoxGo == null);
    }

    /// <summary>
    /// The rows show the button-text cases: an empty text gives the default 确定, a known key is
    /// looked up, and any other text is shown as given.
    /// </summary>
    [Theory]
    [InlineData("", "确定")]
    [InlineData("MSG_BUTTON_CANCEL", "取消")]
    [InlineData("Later", "Later")]
    public void ScriptDialogLabelsAndClosesWithoutTarget(string button, string shown)
    {
        Start();
        // The second argument lands in Title and the third in Content, so the title reads Plain
        // and the content shows the looked-up MSG_TIPS.
        Main._nSJq("OnOk", "Plain", "MSG_TIPS", button, null);
        Engine.Frames(1);
        Assert.Equal(new[] { "Plain", "提示", shown }, new[] { Label("Title"), Label("Content"), Label("ButtonOK/Label") });
        Click("ButtonOK");
        Assert.True(Main.messageBoxGo == null);
    }

    [Fact]
    public void TwoButtonDialogRunsTheClickedCallbackAndShowsASpriteTitle()
    {
        Start();
        bool ok = false, cancel = false;
        // A title ending in .png is shown as the sprite of that name without the extension, with
        // the text title hidden; the empty button texts fall back to 确定 and 取消.
        Main._W_TH("title.png", "MSG_OFFLINE_MSG", "", "", () => ok = true, () => cancel = true);
        Engine.Frames(1);
        Assert.NotNull(Main.messageBoxGo.GetComponent<MessageBox2>());
        Assert.Equal("title", Part("SpriteTitle").GetComponent<UISprite>().spriteName);
        Assert.True(Part("SpriteTitle").activeSelf);
        Assert.False(Part("Title").activeSelf);
        Assert.Equal(new[] { "与服务器的连接已断开", "确定", "取消" }, new[] { Label("Content"), Label("ButtonOK/Label"), Label("ButtonCancel/Label") });
        // Only the clicked button's callback runs, and either button closes the box.
        Click("ButtonCancel");
        Assert.True(cancel && !ok);
        Assert.True(Main.messageBoxGo == null);

        // The two-argument form shows the same kind of box with only an OK callback.
        Main._W_TH("again", () => ok = true);
        Engine.Frames(1);
        Click("ButtonOK");
        Assert.True(ok);
        Assert.True(Main.messageBoxGo == null);
    }

    /// <summary>
    /// A null label means the title is expected as a sprite: x.png becomes one, while MSG_TIPS.png
    /// and Plain stay as text on the label.
    /// </summary>
    [Theory]
    [InlineData("MSG_TIPS.png", "MSG_TIPS.png")]
    [InlineData("x.png", null)]
    [InlineData("Plain", "Plain")]
    public void ScriptTwoButtonDialogTitleAndContentSprite(string title, string label)
    {
        Start();
        // The last three arguments set the content sprite, its local position and its local scale;
        // the button texts are given once as a key and once as plain text.
        Main._QV4Z("OnOk", title, "m", "MSG_BUTTON_CANCEL", "Back", null, "icon", new Vector3(1, 2, 3), new Vector3(2, 2, 1));
        Engine.Frames(1);
        Assert.Equal(label != null, Part("Title").activeSelf);
        Assert.Equal(label == null, Part("SpriteTitle").activeSelf);
        if (label != null)
        {
            Assert.Equal(label, Label("Title"));
        }
        Assert.Equal(new[] { "取消", "Back" }, new[] { Label("ButtonOK/Label"), Label("ButtonCancel/Label") });
        UISprite content = Part("SpriteContent").GetComponent<UISprite>();
        Assert.True(content.gameObject.activeSelf);
        Assert.Equal("icon", content.spriteName);
        Assert.Equal(new Vector3(1, 2, 3), content.transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 1), content.transform.localScale);
        Click("ButtonCancel");
        Assert.True(Main.messageBoxGo == null);
    }

    [Fact]
    public void TipsShowOneASecondAndGoAwayOnTime()
    {
        Start();
        // Start left the last-message time at 0, so the first tip shows; the second toast and the
        // banner, within the same second, are both dropped.
        Main._IRna("MSG_TIPS");
        Main._IRna("too soon");
        Main._SrE4("too soon");
        Engine.Frames(1);
        OneTipsBox tip = Assert.Single(Under<OneTipsBox>(Root));
        Assert.Empty(Under<OneTipsTop>(Root));
        Assert.Equal("提示", tip.labelTips.text);
        Assert.Equal(-5200f, tip.transform.localPosition.z);
        // The background's height follows the text length: for the two characters of 提示 it is 2 /
        // 30 * 33 + 100 = 102.2, while the width stays at 374.
        Assert.Equal(new Vector3(374, "提示".Length / 30f * 33 + 100, 1), tip.bg.transform.localScale);

        // 33 frames are 1.1 s, past the one-second limit since the toast, so the banner is now let
        // through.
        Engine.Frames(33);
        Main._SrE4("top");
        Engine.Frames(1);
        OneTipsTop top = Assert.Single(Under<OneTipsTop>(Root));
        Assert.Equal("top", top.labelTips.text);

        Engine.Frames(53); // the toast at 2.9 s, the banner at 1.8 s of its 2 s clip
        Assert.True(tip != null && top != null);
        // Twelve more frames bring them to about 3.3 s and 2.2 s, so the toast lasts between 2.9
        // and 3.3 s and the banner between 1.8 and 2.2 s.
        Engine.Frames(12);
        Assert.True(tip == null && top == null);
    }

    [Fact]
    public void WithoutLoginRootTipsAndBoxesUseMainMenuRootOrShowNothing()
    {
        Start();
        // GameObject.Find only finds active objects, so a hidden LoginUIRoot counts as absent, and
        // without any root the tips are dropped.
        Root.SetActive(false);
        Main._IRna("a");
        Main._SrE4("b");
        Engine.Frames(1);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(OneTipsBox)));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(OneTipsTop)));
        // A box is still shown, on its own.
        Main._dOPq("n");
        Assert.Null(Main.messageBoxGo.transform.parent);
        Assert.Equal("n", Label("Content"));

        // Nothing shown, so the once-a-second limit is not used up.
        GameObject menu = new GameObject("MainMenuRoot");
        Main._IRna("c");
        Main._dOPq("m");
        Engine.Frames(1);
        Assert.Single(Under<OneTipsBox>(menu));
        // The box now hangs under the new root at z -3000 instead of -5000 under the login root.
        Assert.Same(menu.transform, Main.messageBoxGo.transform.parent);
        Assert.Equal(-3000f, Main.messageBoxGo.transform.localPosition.z);
    }

    [Fact]
    public void WaitPanelOpensClosesAndTimesOutInRealTime()
    {
        Start();
        // Called without arguments, the panel has no parent, sits at z -200 and shows its content;
        // _jl3e closes it within a frame.
        Main._BJOj();
        Engine.Frames(1);
        GameObject wait = Main.goWaitting;
        Assert.Null(wait.transform.parent);
        Assert.Equal(-200f, wait.transform.localPosition.z);
        Assert.True(wait.GetComponent<PanelWait>().goContent.activeSelf);
        Main._jl3e();
        Engine.Frames(1);
        Assert.True(wait == null && Main.goWaitting == null);

        // With a 2 s limit and false the content stays hidden, and timeScale 0 freezes Time.time,
        // so the panel can only close if its timeout counts unscaled time: 54 frames are 1.8 s
        // with the panel still open, 63 frames are 2.1 s and it has closed and set Main._LDyc.
        Main._BJOj(2f, false);
        Assert.False(Main.goWaitting.GetComponent<PanelWait>().goContent.activeSelf);
        Time.timeScale = 0f;
        float time = Time.time;
        Engine.Frames(54);
        Assert.NotNull(Main.goWaitting);
        Assert.False(Main._LDyc);
        Engine.Frames(9);
        Assert.True(Main.goWaitting == null);
        Assert.True(Main._LDyc);
        // Time.time is unchanged across those 63 frames, which shows the game clock stayed stopped
        // while the panel timed out.
        Assert.Equal(time, Time.time);
    }

    [Fact]
    public void WaitPanelWithoutLimitStays()
    {
        Start();
        // A limit of -1 keeps the panel open; 450 frames are 15 s of game time.
        Main._BJOj(-1f);
        Engine.Frames(450);
        Assert.NotNull(Main.goWaitting);
    }

    [Fact]
    public void HidePopupPlaysItsGroupBackwardsThenDeactivatesThePanel()
    {
        Start();
        GameObject notice = Main.panelSGLogin.noticeGo;
        notice.SetActive(true);
        // The opening tween runs 0.3 s, 9 frames, so after 12 frames it has finished at scale 1.
        TweenScale open = notice.AddComponent<TweenScale>();
        open.from = new Vector3(0.1f, 0.1f, 1f);
        open.to = Vector3.one;
        open.duration = 0.3f;
        // This tween is put in group 1 and runs 100 s, so it shows that closing plays only the
        // scale tween's group.
        TweenPosition other = notice.AddComponent<TweenPosition>();
        other.tweenGroup = 1;
        other.to = new Vector3(100, 0, 0);
        other.duration = 100f;
        Engine.Frames(12);
        Assert.Equal(Vector3.one, notice.transform.localScale);

        Main.panelSGLogin.goNoticeClose.SendMessage("OnClick");
        // After 4 frames, 0.13 s of the 0.3 s played backwards, the scale is about 1 - 0.9 * 0.44
        // = 0.6; 8 more frames pass the end, so the panel is off and back at the from scale.
        Engine.Frames(4);
        Assert.True(notice.activeSelf);
        Assert.InRange(notice.transform.localScale.x, 0.2f, 0.9f);
        Engine.Frames(8);
        Assert.False(notice.activeSelf);
        Assert.Equal(open.from, notice.transform.localScale);
        Assert.True(other.enabled);
    }

    [Fact]
    public void MuteTogglesPersistAndApplyAtTheNextStart()
    {
        Start();
        string prefs = Application.persistentDataPath;
        // Both mutes are switched on and read back through _kTJg and _YQAm.
        Main.__3lc(true);
        Main._whqi(true);
        Assert.True(Main._kTJg() && Main._YQAm());
        Assert.True(Main.soundSources[0].mute && Main.musicSource.mute);

        // Reusing the first run's persistentDataPath keeps its PlayerPrefs folder, so this Start
        // acts as a restart on the same device; the callback runs after Engine.Reset has picked a
        // new folder and overrides it.
        Start(() => Application.persistentDataPath = prefs);
        Assert.True(Main._kTJg() && Main._YQAm());
        Assert.All(Main.soundSources, s => Assert.True(s.mute));
        Assert.True(Main.gMusicControl.musicSource.mute);

        Main.__3lc(false);
        Main._whqi(false);
        // The off state carries over a restart in the same way.
        Start(() => Application.persistentDataPath = prefs);
        Assert.False(Main._kTJg() || Main._YQAm());
        Assert.False(Main.soundSources[0].mute || Main.gMusicControl.musicSource.mute);
    }

    [Fact]
    public void EffectsPoolSourcesLoopsStartAndStopByNameAndMutePlaysNothing()
    {
        Start();
        Engine.Frames(10); // the dialog's warning sound is over
        // Three plays of the same effect while the earlier ones are still sounding need three
        // sources.
        for (int i = 0; i < 3; i++)
        {
            Main._S5zZ("SG_click_open");
        }
        Assert.Equal(3, Main.mAudioSources.Count);
        Assert.All(Main.mAudioSources, s => Assert.True(s.isPlaying));
        Engine.Frames(10);
        GameObject battle = new GameObject("BattleField");
        // On the BattleField with time scale 2 the pitch becomes 2 / 1.4, about 1.43; the count
        // staying at 3 shows an idle source was reused and the unknown name added none.
        Time.timeScale = 2f;
        Main._S5zZ("St_kaiju");
        Main._S5zZ("no_such_sound");
        Assert.Equal(3, Main.mAudioSources.Count);
        Assert.Equal(2f / 1.4f, Main.mAudioSources.Single(s => s.isPlaying).pitch);

        // A looped effect is kept in mAudioLoopSources under its name; stopping it destroys its
        // source a frame later and removes the entry.
        Main._UxYc("St_kaiju");
        AudioSource loop = Main.mAudioLoopSources["St_kaiju"];
        Assert.True(loop.loop && loop.isPlaying);
        Main._5yHs("St_kaiju");
        Engine.Frames(1);
        Assert.True(loop == null);
        Assert.Empty(Main.mAudioLoopSources);

        Engine.Frames(10);
        // With sound muted, none of the three play calls starts a source or adds a loop entry.
        Main.__3lc(true);
        Main._S5zZ("St_kaiju");
        Main._6hD1("St_kaiju");
        Main._UxYc("St_kaiju");
        Assert.DoesNotContain(Main.mAudioSources, s => s.isPlaying);
        Assert.False(Main.soundSources[0].isPlaying);
        Assert.Empty(Main.mAudioLoopSources);
    }

    [Fact]
    public void IdleLoopSourceIsReusedUnderTheNewName()
    {
        Start();
        Main._UxYc("St_kaiju");
        AudioSource source = Main.mAudioLoopSources["St_kaiju"];
        // Stopping the source by hand leaves it idle but still in the dictionary, so the next loop
        // takes it over, re-keyed under the new name with the new clip.
        source.Stop();
        Main._UxYc("TS_SE06_Warning");
        Assert.Same(source, Main.mAudioLoopSources["TS_SE06_Warning"]);
        Assert.Single(Main.mAudioLoopSources);
        Assert.Equal("TS_SE06_Warning", source.clip.name);
        Main._5yHs("TS_SE06_Warning");
        Engine.Frames(1);
        Assert.True(source == null);
    }

    [Fact]
    public void MusicCrossFadesFromLoginToBattle()
    {
        Start();
        AudioSource music = Main.gMusicControl.musicSource;
        Assert.Equal("BGM_Login", music.clip.name);
        Assert.Equal(1f, music.volume);

        // Six frames, 0.2 s, into the cross-fade the login clip is still on and fading down; the
        // battle clip takes over within a second at low volume and is back at 1 twenty frames
        // later.
        Main.gMusicControl.PlayBattleBGM();
        Engine.Frames(6);
        Assert.Equal("BGM_Login", music.clip.name);
        Assert.InRange(music.volume, 0.5f, 0.7f);
        Assert.True(Engine.RunUntil(() => music.clip.name == "BGM_Battle", 1f));
        Assert.InRange(music.volume, 0f, 0.3f);
        Assert.True(music.isPlaying && music.loop);
        Engine.Frames(20);
        Assert.Equal(1f, music.volume);

        // The clip already on the source starts no fade.
        Main.gMusicControl.PlayBattleBGM();
        Engine.Frames(3);
        Assert.Equal(1f, music.volume);
    }
}
