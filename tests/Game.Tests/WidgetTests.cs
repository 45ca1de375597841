/*
 * Tests UI widgets, panels, popups, CSV tables, SDK services and helper functions on the test
 * engine. Each test first resets that engine with Engine.Reset or Engine.StartLogin, then builds
 * GameObjects and components by hand, and advances time with Engine.Frames before checking the
 * results. Prefabs and tables that a widget loads through Resources are written to disk as JSON or
 * CSV first, by Animated, Clip and WriteAsset, so a test can set an animation's clip lengths and
 * events. The Run helper steps 0.125 s per frame by default, so eight frames make one second of
 * game time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Dradenia.Network;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>A panel type for PanelSG, whose prefab the test writes.</summary>
public class WidgetTestPanel : PanelSG<WidgetTestPanel> { }

/// <summary>
/// xUnit does not run tests of one collection in parallel; these tests share the engine's static
/// state, such as the screen, Time.timeScale and Main's statics, so they must not overlap.
/// </summary>
[Collection("Engine")]
public class WidgetTests
{
    /// <summary>
    /// Creates a GameObject and returns its new T component. With no parent the object stays at the
    /// scene root.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        return go.AddComponent<T>();
    }


    // A legacy Animation with the given clips, built from a test prefab as the game's own prefabs carry them.
    static Animation Animated(string name, params string[] clips)
    {
        // Overwrites Resources/Test/<name>.prefab.json on each call, so a later call with the same
        // name replaces the clips. playAutomatically is false so no clip starts until the widget
        // plays one. The clips are joined as raw JSON, so each must come from Clip.
        WriteAsset("Test/" + name + ".prefab.json", "{ \"name\": \"" + name + "\", \"components\": [ { \"type\": \"Animation\","
            + " \"fields\": { \"playAutomatically\": false, \"clips\": [ " + string.Join(", ", clips) + " ] } } ] }");
        // Resources.Load takes the path without the ".prefab.json" suffix that WriteAsset used.
        return ((GameObject)Object.Instantiate(Resources.Load("Test/" + name))).animation;
    }

    /// <summary>
    /// Builds one clip as a JSON object; wrap defaults to Once, and "Loop" is used where a clip
    /// must repeat.
    /// </summary>
    static string Clip(string name, float length, string evt = null, string wrap = "Once")
    {
        // Invariant culture keeps the decimal point a '.', so 0.5 never becomes "0,5" and breaks
        // the JSON on a machine with another locale.
        string len = length.ToString(System.Globalization.CultureInfo.InvariantCulture);
        // The event's time equals the clip length, so the named function is called as the clip
        // ends; with evt null the clip has no events.
        string events = evt == null ? "" : ", \"events\": [ { \"function\": \"" + evt + "\", \"time\": " + len + " } ]";
        return "{ \"name\": \"" + name + "\", \"length\": " + len + ", \"wrapMode\": \"" + wrap + "\"" + events + " }";
    }

    // Test data, written where the program's Resources are read.
    static void WriteAsset(string path, string text)
    {
        // The path is taken under Application.dataPath/Resources, and a path such as
        // "CSV/WidgetTest.csv" gets its folder created first; existing files are overwritten.
        string file = Path.Combine(Application.dataPath, "Resources", path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
    }

    // Tips are throttled to one a second of game time; a new world starts that clock again.
    static void AllowTip() => typeof(Main).GetField("lastShowMessageTime", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, 0f);

    /// <summary>
    /// Returns the text of the last OneTipsBox that FindObjectsOfType yields, or null when there is
    /// none.
    /// </summary>
    static string LastTip() => Object.FindObjectsOfType(typeof(OneTipsBox)).Cast<OneTipsBox>().Select(t => t.labelTips.text).LastOrDefault();

    /// <summary>
    /// With the default 0.125 s step, Run(8) is one second and Run(4) half a second.
    /// </summary>
    static void Run(int frames, float dt = 0.125f) => Engine.Frames(frames, dt);

    /// <summary>
    /// Passes when the two floats differ by no more than 0.01, enough for the rounded values such
    /// as 0.8889 in the test data.
    /// </summary>
    static void Near(float expected, float actual) => Assert.Equal(expected, actual, 0.01f);

    // ---- 1. Screen adaptation ----

    [Theory]
    [InlineData(1280, 640, OffsetScaleType.WithZoom, 160f, 125f, 1f)]
    [InlineData(1024, 768, OffsetScaleType.WithZoom, -53.333f, 91.667f, 0.8889f)]
    [InlineData(1280, 640, OffsetScaleType.OnlyZoomIn, 0f, 100f, 1f)]
    [InlineData(1024, 768, OffsetScaleType.OnlyZoomOut, 0f, 100f, 1f)]
    public void SizesFollowTheScreenPerOffsetScaleType(int w, int h, OffsetScaleType ost, float add, float cell, float scale)
    {
        Engine.Reset();
        Screen.SetResolution(w, h, true);
        PanelOffsetBoxCollider box = Add<BoxCollider>("box").gameObject.AddComponent<PanelOffsetBoxCollider>();
        box.GetComponent<BoxCollider>().size = new Vector3(100, 50, 1);
        PanelOffsetLabel label = Add<UILabel>("label").gameObject.AddComponent<PanelOffsetLabel>();
        label.GetComponent<UILabel>().lineWidth = 300;
        PanelOffsetSize size = Add<PanelOffsetSize>("size");
        size.transform.localScale = new Vector3(10, 1, 1);
        UIPanel panel = Add<UIPanel>("drag");
        panel.clipRange = panel.orgClipRange = new Vector4(0, 0, 960, 400);
        PanelOffsetDrag drag = panel.gameObject.AddComponent<PanelOffsetDrag>();
        PanelOffsetGrid grid = Add<UIGrid>("grid").gameObject.AddComponent<PanelOffsetGrid>();
        grid.GetComponent<UIGrid>().cellWidth = 100;
        PanelOffsetScale zoom = Add<PanelOffsetScale>("zoom");
        // All six widgets share one OffsetScaleType so each row of data checks every widget under
        // the same rule.
        box.ost = label.ost = size.ost = drag.ost = grid.ost = zoom.ost = ost;
        // The widgets apply their adjustment only once a frame has run, so nothing is checked
        // before this.
        Engine.Frames(1);

        // The expected add for WithZoom is half the width the screen has beyond 960 at a height of
        // 640: at 1280x640 that is (1280 − 960) / 2 = 160, so the collider grows from 100 to 420;
        // at 1024x768 it is (1024·640/768 − 960) / 2 ≈ −53.333.
        Near(100 + 2 * add, box.GetComponent<BoxCollider>().size.x);
        // The cast truncates toward zero, matching the integer lineWidth: at 1024x768, 2·−53.333
        // gives −106, so 300 becomes 194.
        Assert.Equal(300 + (int)(2 * add), label.GetComponent<UILabel>().lineWidth);
        Near(10 + 2 * add, size.transform.localScale.x);
        Near(add, panel.clipRange.x);
        Near(960 + 2 * add, panel.clipRange.z);
        // The drag widget must leave orgClipRange in step with the adjusted clipRange.
        Assert.Equal(panel.clipRange, panel.orgClipRange);
        Near(cell, grid.GetComponent<UIGrid>().cellWidth);
        // The WithZoom zoom at 1024x768 is 853.33 / 960 ≈ 0.8889. The OnlyZoomIn row on a wider
        // screen and the OnlyZoomOut row on a narrower one expect no change at all: add 0, cell
        // 100, scale 1.
        Near(scale, zoom.transform.localScale.x);
    }

    [Theory]
    [InlineData(1280, 640, -60f, 100f, 100f, 1f, 1.1228f)]
    [InlineData(1024, 768, 100f, 153.333f, 140f, 0.8889f, 1.2164f)]
    public void PositionsWaitForLandscapeThenFollowTheScreen(int w, int h, float offsetX, float ipadX, float ipadY, float ipadZoom, float fullX)
    {
        Engine.Reset();
        // Width and height are swapped here, so the screen starts in portrait.
        Screen.SetResolution(h, w, true);
        PanelOffset offset = Add<PanelOffset>("offset");
        offset.transform.localPosition = new Vector3(100, 100, 0);
        PanelOffsetIpad ipad = Add<PanelOffsetIpad>("ipad");
        ipad.transform.localPosition = new Vector3(100, 100, 0);
        ipad.isTop = ipad.isScale = true;
        PanelOffsetIpadScale ipadScale = Add<PanelOffsetIpadScale>("ipadScale");
        PanelFixFullSrceen full = Add<PanelFixFullSrceen>("full");
        // Three frames in portrait must leave every position and scale untouched.
        Engine.Frames(3);
        Assert.Equal(new Vector3(100, 100, 0), offset.transform.localPosition);
        Assert.Equal(Vector3.one, full.transform.localScale);

        Screen.SetResolution(w, h, true);
        Engine.Frames(1);
        // Once landscape, PanelOffset moves by −add at 1280x640 (100 − 160 = −60), while at
        // 1024x768 it stays at 100 and PanelOffsetIpad moves instead, by 53.333 to 153.333.
        Near(offsetX, offset.transform.localPosition.x);
        Near(ipadX, ipad.transform.localPosition.x);
        Near(ipadY, ipad.transform.localPosition.y);
        Near(ipadZoom, ipadScale.transform.localScale.x);
        Near(fullX, full.transform.localScale.x);
    }

    // ---- 2. Marquees ----

    [Fact]
    public void HorseLightAdvancesByEventsSpeedsUpAndAddsADefaultEachMinute()
    {
        Engine.StartLogin();
        Main.instance.mHorseLightMsgs.Add("default");
        // Each message clip ends in OnShowMsgDone, and the background clips end in OnShowBgDone
        // and OnHideBgDone, so the marquee advances only when a clip finishes.
        Animation anim = Animated("HorseLight", Clip("HorseLightShowBG", 0.5f, "OnShowBgDone"),
            Clip("HorseLightShowOneMsgX1", 1f, "OnShowMsgDone"), Clip("HorseLightShowOneMsgX2", 1f, "OnShowMsgDone"),
            Clip("HorseLightShowOneMsgX3", 1f, "OnShowMsgDone"), Clip("HorseLightShowOneMsgX4", 1f, "OnShowMsgDone"),
            Clip("HorseLightHide", 0.5f, "OnHideBgDone"));
        GameObject go = anim.gameObject;
        PanelSGHorseLight light = go.AddComponent<PanelSGHorseLight>();
        light.msg = Add<UILabel>("msg", go);
        light.bgGo = new GameObject("bg");
        light.horseLightGo = new GameObject("light");
        light.ClearHorseLight();
        Engine.Frames(1);

        // Sixteen queued messages; the first is shown at once.
        PanelSGHorseLight.AddHorseLight(Enumerable.Range(0, 16).Select(i => "m" + i).ToList());
        Assert.Equal("m0", light.msg.text);
        // After half a second, with fifteen messages still waiting, the X2 clip is the one
        // playing.
        Run(4);
        Assert.True(anim["HorseLightShowOneMsgX2"].enabled);
        // One second later the next message is up and the X1 clip is playing.
        Run(8);
        Assert.Equal("m1", light.msg.text);
        Assert.True(anim["HorseLightShowOneMsgX1"].enabled);

        // Fourteen more seconds bring up the last message, m15.
        Run(14 * 8);
        Assert.Equal("m15", light.msg.text);
        // After a further 1.5 s the queue is empty and no clip plays.
        Run(8 + 4);
        Assert.False(anim.isPlaying);
        // For the next 59 seconds the marquee stays idle on m15; two seconds more bring the
        // "default" message from mHorseLightMsgs.
        Run(59 * 8);
        Assert.Equal("m15", light.msg.text);
        Run(2 * 8);
        Assert.Equal("default", light.msg.text);
    }

    [Fact]
    public void WorldHorseLightShowsEachBroadcastForItsTime()
    {
        Engine.Reset();
        Animation anim = Animated("World", Clip("WorldHorseShow", 1f), Clip("WorldHorseOut", 1f));
        GameObject go = anim.gameObject;
        PanelSGWorldHorseLight world = go.AddComponent<PanelSGWorldHorseLight>();
        world.labelMsg = Add<UILabel>("msg", go);
        world.spriteBG = Add<UISprite>("bg", go);

        // The three broadcasts queue; at 40 frames (5 s) the first is still shown, and one frame
        // later the second replaces it.
        world.AddWorldHorseLight("a");
        world.AddWorldHorseLight("b");
        world.AddWorldHorseLight("c");
        Run(40);
        Assert.Equal("a", world.labelMsg.text);
        Run(1);
        Assert.Equal("b", world.labelMsg.text);
        // After 82 more frames (10.25 s) the third has also run, so the background is hidden and
        // the out clip plays.
        Run(41 * 2);
        Assert.False(world.spriteBG.gameObject.activeSelf);
        Assert.True(anim["WorldHorseOut"].enabled);

        // A broadcast added after the queue has run out shows the background again for 80 frames
        // (10 s), and it is hidden on the next frame.
        world.AddWorldHorseLight("d");
        Run(80);
        Assert.True(world.spriteBG.gameObject.activeSelf);
        Run(1);
        Assert.False(world.spriteBG.gameObject.activeSelf);
    }

    // ---- 3. Grids and buttons ----

    [Fact]
    public void SGGridPlacesActiveRegisteredItemsOnce()
    {
        Engine.Reset();
        SGGrid grid = Add<SGGrid>("grid");
        grid.cellWidth = 100;
        grid.cellHeight = 50;
        grid.maxPerLine = 2;
        Transform[] items = Enumerable.Range(0, 5).Select(i => new GameObject("i" + i).transform).ToArray();
        // items[1] is added a second time, but the grid must still place it only once.
        foreach (Transform t in items.Append(items[1]))
        {
            t.localPosition = new Vector3(7, 7, -3);
            grid.AddChild(t.gameObject);
        }
        // An inactive item is skipped: it keeps (7, 7, −3) and takes no cell.
        items[2].gameObject.SetActive(false);
        // This first Reposition moves nothing until a frame has run.
        grid.Reposition();
        Assert.Equal(new Vector3(7, 7, -3), items[0].localPosition);

        // With two items per line the four active items fill (0,0), (100,0), (0,−50), (100,−50) in
        // the order they were added, and z keeps its −3.
        Engine.Frames(1);
        Assert.Equal(new[] { new Vector3(0, 0, -3), new Vector3(100, 0, -3), new Vector3(7, 7, -3), new Vector3(0, -50, -3), new Vector3(100, -50, -3) },
            items.Select(t => t.localPosition));
        // After removing i0 the grid shifts everything up one cell, so i4 lands in the first cell
        // of the second line; this Reposition takes effect without a frame.
        grid.removeChild(items[0].gameObject);
        grid.Reposition();
        Assert.Equal(new Vector3(0, -50, -3), items[4].localPosition);
    }

    [Fact]
    public void PanelCurrentKeepsOnePanelOpen()
    {
        Engine.Reset();
        PanelCurrent a = Add<PanelCurrent>("a");
        PanelCurrent b = Add<PanelCurrent>("b");
        // Adding b deactivates a, and some panel still counts as current.
        Assert.False(a.gameObject.activeSelf);
        Assert.True(PanelCurrent.hasCurrentPanel);

        // Activating a turns b off; deactivating a then leaves no current panel.
        a.gameObject.SetActive(true);
        Assert.False(b.gameObject.activeSelf);
        a.gameObject.SetActive(false);
        Assert.False(PanelCurrent.hasCurrentPanel);
    }

    [Fact]
    public void ShowTipsGatesOnTheAccountLevel()
    {
        Engine.StartLogin();
        AllowTip();
        NetDataObject account = new NetDataObject();
        account.SetInt("LV", 5);
        // The account record with LV 5 is stored under "Account" before the menu is enabled,
        // because the level is checked when the GameObject becomes active.
        Main._8kry._46Qc("Account", account);
        GameObject go = new GameObject("menu");
        // The object is kept inactive while its fields are set, so the check on activation sees
        // reqLv and the other fields.
        go.SetActive(false);
        ShowTips tips = go.AddComponent<ShowTips>();
        UIButtonTween tween = go.AddComponent<UIButtonTween>();
        tips.reqLv = 10;
        tips.notActiveTips = "MSG_LOGIN_FAILD";
        tips.goActiveShows = new[] { new GameObject("content") };
        tips.labelLimitLV = Add<UILabel>("limit");
        go.SetActive(true);
        Assert.False(tips.goActiveShows[0].activeSelf);
        Assert.True(tips.labelLimitLV.gameObject.activeSelf);

        // Below reqLv, a click disables the button's tween and shows the tip for notActiveTips.
        go.SendMessage("OnClick");
        Assert.False(tween.enabled);
        Assert.Equal("登录失败", LastTip());

        // The same NetDataObject is changed in place, and toggling the object off and on reruns
        // the level check with LV 10.
        account.SetInt("LV", 10);
        go.SetActive(false);
        go.SetActive(true);
        go.SendMessage("OnClick");
        Assert.True(tips.goActiveShows[0].activeSelf);
        Assert.False(tips.labelLimitLV.gameObject.activeSelf);
        Assert.True(tween.enabled);
    }

    [Fact]
    public void ShowClickEffectPutsAnEffectAtThePointerForAMoment()
    {
        Engine.StartLogin();
        Input.mousePosition = new Vector3(580, 330, 0);
        Add<ShowClickEffect>("button").gameObject.SendMessage("OnClick");
        GameObject effect = GameObject.Find("ClickEffect(Clone)");
        // The expected sprite position is the pointer minus (480, 320): (580 − 480, 330 − 320).
        Assert.Equal(new Vector3(100, 10, 0), effect.GetComponentInChildren<UISprite>().transform.localPosition);
        // The effect still exists after 13 frames and is destroyed by frame 15.
        Engine.Frames(13);
        Assert.True(effect != null);
        Engine.Frames(2);
        Assert.True(effect == null);
    }

    // ---- 4. Popups and panels ----

    [Fact]
    public void MoveFontAniSplitsTextIntoLinesAndClosesOnClick()
    {
        Engine.Reset();
        GameObject parent = new GameObject("parent");
        MoveFontAni ani = MoveFontAni.NewInstance(parent, new string('x', 32) + "end");
        // 35 characters are split into lines of at most 16: 16, 16 and 3, and any unused label is
        // inactive.
        Assert.Equal(new[] { 16, 16, 3 }, ani.labelFont.Take(3).Select(l => l.text.Length));
        Assert.Equal("end", ani.labelFont[2].text);
        Assert.False(ani.labelFont[3].gameObject.activeSelf);
        // The fifth mask's TweenPosition delay is expected to be 24.
        Assert.Equal(24f, ani.spritemMask[4].GetComponent<TweenPosition>().delay);

        ani.gameObject.SendMessage("OnClick");
        Engine.Frames(4);
        // After the click and four frames the instance has been destroyed.
        Assert.True(ani == null);
    }

    [Fact]
    public void FloatingPopupsPlayTheirClipAndRemoveThemselves()
    {
        Engine.Reset();
        GameObject parent = new GameObject("parent");
        OneSGPopShowTxt pop = OneSGPopShowTxt.NewInstance(parent, new Vector3(1, 2, 0), "+5");
        OneSGShowUseMoney money = OneSGShowUseMoney.NewInstance(parent, Vector3.zero, "-100");
        OneSGSpriteShowAnimation pass = OneSGSpriteShowAnimation.NewInstance(parent, Vector3.zero, 1);
        OneShowText text = OneShowText.NewInstance(parent, Vector3.zero, "hi", "OneShowText");
        // A clip name the prefab lacks gives null; the check further down also shows that no
        // OneShowText object is left behind.
        Assert.Null(OneShowText.NewInstance(parent, Vector3.zero, "hi", "NoSuchClip"));
        Assert.Equal("+5", pop.Text.text);
        Assert.True(money.animation["UseMoney"].enabled);
        Assert.Equal("Pass", pass.spriteShow.spriteName);
        Assert.True(pass.animation["OneSGSpriteShowAnimation1"].enabled);

        // At 0.875 s the money and text popups remain; by 1.125 s both are gone while the pass
        // sprite remains, and by 1.75 s the pass sprite and the text pop are gone too.
        Run(7);
        Assert.True(money != null && text != null);
        Run(2);
        Assert.True(money == null && text == null && pass != null);
        Run(5);
        Assert.True(pass == null && pop == null);
        Assert.Empty(Object.FindObjectsOfType(typeof(OneShowText)));
    }

    [Fact]
    public void UpInfoRowShowsTheIconVariantAndOneSGChecksItsComponent()
    {
        Engine.Reset();
        GameObject parent = new GameObject("parent");
        OneSGUpInfo row = OneSGUpInfo.InitMenu(parent);
        // A non-empty first argument selects the variant with nzOBJ and labelHeadNZ and hides
        // labelHead; an empty one selects labelHead instead.
        row.SetData("occ1", "Attack", "10", "12", true);
        Assert.False(row.labelHead.gameObject.activeSelf);
        Assert.True(row.nzOBJ.activeSelf);
        Assert.Equal("Attack", row.labelHeadNZ.text);
        row.SetData("", "Defense", "3", "4", false);
        Assert.True(row.labelHead.gameObject.activeSelf);
        Assert.False(row.nzOBJ.activeSelf);
        Assert.Equal("Defense", row.labelHead.text);

        // NewInstance gives null when the loaded prefab has no component of the requested type.
        Assert.NotNull(OneSG<OneSGUpInfo>.NewInstance(parent, "OneSGUpInfo"));
        Assert.Null(OneSG<XinNum>.NewInstance(parent, "OneSGUpInfo"));
    }

    [Fact]
    public void PanelSGShowsOneInstanceAndHidesOrDestroysIt()
    {
        Engine.Reset();
        // PanelSG loads its prefab from Prefab/UI/<name>, so the prefab is written there first.
        WriteAsset("Prefab/UI/WidgetTestPanel.prefab.json", "{ \"name\": \"WidgetTestPanel\", \"components\": [ { \"type\": \"WidgetTestPanel\" } ] }");
        // Show parents the new panel under UIManager's goAllMainPanel, so the manager and that
        // object must exist before the first Show.
        UIManager ui = Add<UIManager>("UIManager");
        ui.goAllMainPanel = new GameObject("AllMainPanel");
        GameObject shown = WidgetTestPanel.Show("WidgetTestPanel");
        Assert.Same(ui.goAllMainPanel.transform, shown.transform.parent);
        // A second Show returns the existing panel instead of creating another.
        Assert.Same(shown, WidgetTestPanel.Show("WidgetTestPanel"));

        // With keepInMemory set, Hide only deactivates the panel and the next Show brings back the
        // same object.
        WidgetTestPanel.instance.keepInMemory = true;
        WidgetTestPanel.Hide();
        Assert.False(WidgetTestPanel.isActived);
        Assert.Same(shown, WidgetTestPanel.Show("WidgetTestPanel"));
        WidgetTestPanel.instance.keepInMemory = false;
        // Without keepInMemory, Hide destroys the panel once a frame has run, so the next Show
        // builds a fresh one.
        WidgetTestPanel.Hide();
        Engine.Frames(1);
        Assert.True(shown == null);
        Assert.NotSame(shown, WidgetTestPanel.Show("WidgetTestPanel"));
    }

    [Fact]
    public void RenderTextureSlotsAreFreedWhenTheirTargetGoes()
    {
        Engine.Reset();
        // Slot numbers are held in static state, so it is cleared first to make the test start
        // from slot 1.
        RenderTextureRoot.Reset();
        GameObject t1 = new GameObject("t1"), o1 = new GameObject("o1");
        // Slots are numbered from 1; the object is placed under a child named "go" whose parent
        // sits at (60, 10, 0).
        Assert.Equal(1, RenderTextureRoot.NewInstance(t1.transform, o1));
        Assert.Equal(2, RenderTextureRoot.NewInstance(new GameObject("t2").transform, new GameObject("o2")));
        Assert.Equal("go", o1.transform.parent.name);
        Assert.Equal(new Vector3(60, 10, 0), o1.transform.parent.parent.localPosition);

        // Two frames after its target is destroyed, the slot's object is destroyed as well and the
        // lowest number, 1, is handed out again.
        Object.Destroy(t1);
        Engine.Frames(2);
        Assert.True(o1 == null);
        Assert.Equal(1, RenderTextureRoot.NewInstance(new GameObject("t3").transform, new GameObject("o3")));

        GameObject t4 = new GameObject("t4");
        // Particle slots are counted apart from the others, so this one is 1 even though slot 1 is
        // held above.
        Assert.Equal(1, RenderTextureRoot.NewInstanceParticle(t4.transform, new GameObject("o4")));
        // A second particle request for the same target gives 0, and the target's slot stays 1
        // until that target is destroyed.
        Assert.Equal(0, RenderTextureRoot.NewInstanceParticle(t4.transform, new GameObject("o5")));
        Object.Destroy(t4);
        Engine.Frames(2);
        Assert.Equal(1, RenderTextureRoot.NewInstanceParticle(new GameObject("t6").transform, new GameObject("o6")));
    }

    [Fact]
    public void CommonBackgroundLoadsItsImageFadesInAndFadesOutBeforeGoing()
    {
        Engine.Reset();
        OneCommonBG bg = Add<OneCommonBG>("bg");
        // Setting show loads the image in a child OneDynamicTexture within two frames, at 1136 by
        // 640.
        bg.show = true;
        Engine.Frames(2);
        OneDynamicTexture dyn = bg.GetComponentInChildren<OneDynamicTexture>();
        Assert.Equal(1136, dyn.tex.mainTexture.width);
        Assert.Equal(new Vector3(1136, 640, 1), dyn.tex.transform.localScale);
        Assert.True(bg.isTaEnable);
        // The fade-in finishes within half a second, 10 frames of 0.05 s, and alpha reaches 1.
        Run(10, 0.05f);
        Assert.False(bg.isTaEnable);
        Near(1f, dyn.tex.alpha);

        // Hiding fades the image out first: after 0.15 s it still exists with alpha below 1, and
        // by 0.4 s it is destroyed.
        bg.show = false;
        Run(3, 0.05f);
        Assert.True(dyn != null && dyn.tex.alpha < 1f);
        Run(5, 0.05f);
        Assert.True(dyn == null);
        // Showing again creates the child at once, without waiting a frame.
        bg.show = true;
        Assert.NotNull(bg.GetComponentInChildren<OneDynamicTexture>());

        // Without the fade, hiding removes the background at once.
        OneCommonBG plain = Add<OneCommonBG>("plain");
        plain.alpha = false;
        plain.show = true;
        Engine.Frames(2);
        plain.show = false;
        Engine.Frames(1);
        Assert.Null(plain.GetComponentInChildren<OneDynamicTexture>());
    }

    [Fact]
    public void EffectHelpersMoveScaleAndEndTheirObjects()
    {
        Engine.Reset();
        GameObject shot = new GameObject("shot");
        shot.transform.localPosition = new Vector3(5, 0, 0);
        ParabolaScript parabola = shot.AddComponent<ParabolaScript>();
        // The expected figures match x = 5 + 10t and y = 100t − 49t²: at t = 0.5 the height is 50
        // − 12.25 = 37.75.
        parabola.speed = new Vector3(10, 100, 0);
        Run(5, 0.1f);
        Near(37.75f, shot.transform.localPosition.y);
        // After 1.5 s in all, the expected values are those at t = 1, namely x = 15 and y = 100 −
        // 49 = 51.
        Run(10, 0.1f);
        Near(15f, shot.transform.localPosition.x);
        Near(51f, shot.transform.localPosition.y);

        Animation anim = Animated("fx", Clip("Boom", 1f));
        GameObject fx = anim.gameObject;
        fx.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        ParticleSystem child = Add<ParticleSystem>("child", fx);
        fx.AddComponent<ParticleSystemScale>();
        child.gameObject.AddComponent<ParticleSystemIgnoreTime>();
        anim.Play("Boom");
        fx.AddComponent<AnimationPerfabScript>();
        // With time stopped, the particle child still advances 0.5 s of its own time, and the
        // scaled values follow the parent's 0.5 scale.
        Time.timeScale = 0f;
        Run(5, 0.1f);
        Near(0.5f, child.startSize);
        Near(2.5f, child.startSpeed);
        Near(0.5f, child.time);
        Assert.True(fx != null);

        // With time running again, the one-second Boom clip finishes within 1.1 s and its object
        // is destroyed.
        Time.timeScale = 1f;
        Run(11, 0.1f);
        Assert.True(fx == null);
    }

    [Fact]
    public void LoadEffectAttachesItsEffectWhileEnabled()
    {
        Engine.Reset();
        WriteAsset("Effect/WidgetTestEffect.prefab.json", "{ \"name\": \"WidgetTestEffect\" }");
        GameObject host = new GameObject("host");
        // The host stays inactive while the fields are set, so the effect is loaded with these
        // values when it is enabled.
        host.SetActive(false);
        LoadEffect load = host.AddComponent<LoadEffect>();
        load.effectName = "WidgetTestEffect";
        load.effectPos = new Vector3(1, 2, 3);
        load.effectScale = 2f;
        load.effectFlip = true;
        load.effectDestroyAfterDisable = true;
        host.SetActive(true);
        Transform effect = host.transform.Find("WidgetTestEffect(Clone)");
        Assert.Equal(new Vector3(1, 2, 3), effect.localPosition);
        // effectScale 2 is applied on every axis, and effectFlip negates x, giving (−2, 2, 2).
        Assert.Equal(new Vector3(-2, 2, 2), effect.localScale);
        // With effectDestroyAfterDisable, disabling the host destroys the effect after one frame.
        host.SetActive(false);
        Engine.Frames(1);
        Assert.True(effect == null);
    }

    // DetectLeaks counts the scene's objects by type on each frame's OnGUI, the most numerous first.
    [Fact]
    public void DetectLeaksListsTheSceneTypesMostNumerousFirst()
    {
        Engine.StartLogin();
        new GameObject("Leaks").AddComponent<DetectLeaks>();
        Engine.Frames(1);

        // Each label is read as "Type: count"; int.Parse throws if a label has any other form.
        var rows = GUILayout.labels.Select(l => l.Split(": ")).Select(p => (type: p[0], count: int.Parse(p[1]))).ToList();
        Assert.Contains(("UnityEngine.GameObject", Object.FindObjectsOfType(typeof(GameObject)).Length), rows);
        Assert.Contains(("DetectLeaks", 1), rows);
        // The counts must already be in descending order as listed.
        Assert.Equal(rows.Select(r => r.count).OrderByDescending(c => c), rows.Select(r => r.count));
    }

    // ---- 5. CSV tables ----

    [Fact]
    public void CsvTableReadsByOneOrTwoKeysWithDefaults()
    {
        Engine.Reset();
        // Row 3 repeats id 1 with lv 2, row 2 has an empty count, row 3's count is not a number,
        // and row 4 has only two fields.
        WriteAsset("CSV/WidgetTest.csv", "id,lv,name,count\n1,1,\"Sword\",5\n2,1,Shield,\n1,2,Axe,x\n4,1\n");
        CsvTable one = new CsvTable("WidgetTest", "id");
        // Quotes around a field are removed; keyed by id alone, "1" gives the first row, Sword.
        Assert.Equal("Sword", one.GetString("1", "name"));
        Assert.Equal(5, one.GetInt("1", "count"));
        // An empty cell reads as 0 through GetInt, while a missing key, a missing column or a
        // short row reads as an empty string.
        Assert.Equal(0, one.GetInt("2", "count"));
        Assert.Empty(one.GetString("3", "name"));
        Assert.Empty(one.GetString("1", "nope"));
        Assert.Empty(one.GetString("4", "name"));
        // Key 1 appears once in the keys even though two rows carry it.
        Assert.Equal(new List<int> { 1, 2, 4 }, one.GetKeys());
        // After SetInt("9", 4), row 9 reports lv 4 and count 0.
        one.SetInt("9", 4);
        Assert.Equal(4, one.GetInt("9", "lv"));
        Assert.Equal(0, one.GetInt("9", "count"));

        CsvTable two = new CsvTable("WidgetTest", "id", "lv");
        // With two key columns the key joins them with an underscore, so id 1 and lv 2 become
        // "1_2".
        Assert.Equal("Axe", two.GetString("1_2", "name"));
        // A non-numeric cell makes GetInt throw FormatException rather than give 0.
        Assert.Throws<FormatException>(() => two.GetInt("1_2", "count"));

        // A table with no file gives empty strings and no keys, without throwing.
        CsvTable missing = new CsvTable("NoSuchTable", "id");
        Assert.Empty(missing.GetString("1", "name"));
        Assert.Empty(missing.GetKeys());
    }

    // ---- 6. Main's helpers ----

    [Theory]
    [InlineData(0, "")]
    [InlineData(20000, "二万")]
    [InlineData(123456, "一十二万三千四百五十六")]
    [InlineData(1000000, "一百万")]
    [InlineData(-12, "负一十二")]
    public void ChineseNumerals(int value, string text)
    {
        Engine.Reset();
        // Initialize runs before the conversions so the helpers have what they need; zero gives an
        // empty string and a negative value gets a prefix.
        Main._8kry.Initialize();
        Assert.Equal(text, Main._LJVt(value));
    }

    [Fact]
    public void TimeStringsAndFormattingHelpers()
    {
        Engine.Reset();
        Main._8kry.Initialize();
        // 3725 seconds is 1 h 2 min 5 s.
        Assert.Equal("01:02:05", Main.__aJF(3725));
        // 90000 seconds, just over one day, is expected to show as 2 days.
        Assert.Equal("2天", Main.__aJF(90000));
        Assert.Equal("1天01:01:01", Main._yIRD(90061));
        // _yIRD puts whole days in front of the time (90061 = 86400 + 3661), while _LWln lets the
        // hours run past 24.
        Assert.Equal("25:01:01", Main._LWln(90061));
        Assert.Equal("02:05", Main._vyhZ(125));
        // Each list item is followed by a comma, trailing comma included; each dictionary entry is
        // written as (key,value).
        Assert.Equal("1,2,", Main._aYS2(new List<int> { 1, 2 }));
        Assert.Equal("(a,1)(b,2)", Main._aYS2(new Dictionary<string, int> { { "a", 1 }, { "b", 2 } }));
        // The three leading bytes must not appear in the result.
        Assert.Equal("abc", Main._5Xxs(new byte[] { 0xEF, 0xBB, 0xBF, 97, 98, 99 }));
        Assert.Equal(716000, Main._3g9u("AB"));
        Assert.Equal(3, Main.__qE8("ab\x0Fhidden\x10" + "c\x05"));
        // Each channel is scaled to 0–255 and written as uppercase hex: 0.2 × 255 = 51 = 0x33.
        Assert.Equal("[FF0033]", Main._SniL(new Color(1f, 0f, 0.2f)));
        // Both the opening color tag and the [-] closing tag are removed.
        Assert.Equal("red x", Main._ijOr("[ff0000]red[-] x"));
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Main._FQnt("abc"));
        // A Hashtable holding a List<int> must come back through the two calls with its list
        // intact.
        Hashtable back = (Hashtable)Main._2Snv(Main._Vmfc(new Hashtable { { "k", new List<int> { 3 } } }));
        Assert.Equal(3, ((List<int>)back["k"])[0]);
    }

    [Fact]
    public void ObjectHelpersPlayTweensAndUnloadOnce()
    {
        Engine.StartLogin();
        GameObject panel = new GameObject("panel");
        TweenScale open = Add<TweenScale>("open", panel);
        TweenScale other = Add<TweenScale>("other", panel);
        open.enabled = other.enabled = false;
        open.tweenGroup = 1;
        panel.SetActive(false);
        // The panel is activated, and only the tween whose tweenGroup is 1 is enabled.
        Main._V6tk(panel, 1);
        Assert.True(panel.activeSelf);
        Assert.True(open.enabled);
        Assert.False(other.enabled);

        GameObject pop = new GameObject("pop");
        // After 0.2 s the object is scaled above 1, and by 0.5 s it has settled back to 1.
        Main._0Udr(pop, 0.2f, 0.1f);
        Run(2, 0.1f);
        Assert.True(pop.transform.localScale.x > 1f);
        Run(3, 0.1f);
        Near(1f, pop.transform.localScale.x);

        // Main.aee stays false at once and after 0.3 s, and is true by 0.7 s.
        Main.UnloadUnusedAssets(0.5f);
        Assert.False(Main.aee);
        Run(3, 0.1f);
        Assert.False(Main.aee);
        Run(4, 0.1f);
        Assert.True(Main.aee);
    }

    // ---- 7. SDK services ----

    [Fact]
    public void PayAnswersUnpaidWithoutCreditAndShowsTheFailureTip()
    {
        GameServerStub.TcpGameServer server = NetworkTests.StartGame();
        try
        {
            NetworkTests.LogIn();
            AllowTip();
            // The login root is removed and a MainMenuRoot created, so after one frame the game no
            // longer runs the login screen.
            Object.Destroy(GameObject.Find("LoginUIRoot"));
            Main.panelSGLogin = null;
            new GameObject("MainMenuRoot");
            Engine.Frames(1);
            NetDataObject account = new NetDataObject();
            account.SetInt("UID", 7);
            Main._8kry._46Qc("Account", account);

            // While the payment is pending a waiting object is shown; it must clear within one
            // second, and with no credit the failure tip is shown.
            BratavanSDK.Pay("gem6", "Gems", 6);
            Assert.NotNull(Main.goWaitting);
            Assert.True(Engine.RunUntil(() => Main.goWaitting == null, 1f));
            Assert.Equal("支付失败", LastTip());

            // Frames pass here so the next tip is not held back by the one-per-second limit.
            Engine.Frames(40);
            // Once the sign-in stub reports the payment as paid, the success tip is shown and one
            // command is sent to the server.
            SignInSdk.PayAnswersPaid = true;
            BratavanSDK.Pay("gem6", "Gems", 6);
            Assert.True(Engine.RunUntil(() => server.LastCommand != null));
            Assert.Equal("支付成功", LastTip());
            Assert.StartsWith("{\"func\":88888,", server.LastCommand);
            // Exactly one message with this RPC id must have reached the server.
            Assert.Single(server.Received, (ushort)RPC_Player_Enum.RPC_Player_SC_SendComman);
        }
        finally { NetworkTests.StopGame(server); }
    }

    [Fact]
    public void SdkServicesAnswerThroughThePlugin()
    {
        Engine.StartLogin();
        AllowTip();
        List<string> log = new List<string>();
        Application.LogCallback onLog = (text, trace, type) => log.Add(text);
        // Log output is collected only while the handler is attached; it is removed before the
        // checks below.
        Application.logMessageReceived += onLog;
        // The screenshot is written to persistentDataPath, so that folder must exist before Share.
        Directory.CreateDirectory(Application.persistentDataPath);
        BratavanSDK.Share("0", "img", "", new Rect(0, 0, 480, 320), null);
        Engine.Frames(3);
        Logger.LogWarning("careful");
        Application.logMessageReceived -= onLog;
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "ScreenShot*.jpg"));
        // LogWarning writes the message followed by " at " and the rest.
        Assert.StartsWith("careful at ", log.Last());

        GameObject sdk = GameObject.Find("BratavanSDK");
        // Price entries are split on "_" and each id from its price on "#"; an id with no entry
        // gives an empty string.
        sdk.SendMessage("OnGetLocalPrices", "gem6#$0.99_gem30#$4.99");
        Assert.Equal("$4.99", BratavanSDK.GetLocalPriceByProductId("gem30"));
        Assert.Empty(BratavanSDK.GetLocalPriceByProductId("gem1"));

        // QuitGame returns false, and the plugin's ProcessQuitGameInUnity message brings up the
        // message box set far forward at z −100000.
        Assert.False(BratavanSDK.QuitGame());
        sdk.SendMessage("ProcessQuitGameInUnity");
        Assert.Equal(-100000f, Main.messageBoxGo.transform.localPosition.z);
        Assert.Equal("确定要退出游戏吗？", Main.messageBoxGo.GetComponent<MessageBox2>().labelContent.text);

        Engine.Frames(40);
        // The tip is looked up by key, as ShowTips does with notActiveTips.
        new GameObject("IAP").AddComponent<IAPApple>().OnShowTips("MSG_PAY_CANCEL");
        Assert.Equal("支付已取消", LastTip());
    }

    [Fact]
    public void WebViewServiceOpensItsPageAndClosesIt()
    {
        Engine.StartLogin();
        WebViewService.OpenURL("http://127.0.0.1:8080/notice.html");
        WebViewService service = (WebViewService)Object.FindObjectsOfType(typeof(WebViewService)).Single();
        Assert.Equal("LoginUIRoot", service.transform.parent.name);
        // The service is placed under LoginUIRoot at z −5500.
        Assert.Equal(-5500f, service.transform.localPosition.z);
        UniWebView view = service.GetComponent<UniWebView>();
        // The page is loaded and shown only after two frames.
        Engine.Frames(2);
        Assert.Equal("http://127.0.0.1:8080/notice.html", view.url);
        Assert.True(view.visible);

        // Close only hides the view; it is the ButtonClose click that destroys the view and the
        // service within five frames.
        service.Close();
        Assert.False(view.visible);
        service.transform.Find("ButtonClose").gameObject.SendMessage("OnClick");
        Engine.Frames(5);
        Assert.True(view == null && service == null);

        // With neither root, the page still opens, on its own.
        GameObject.Find("LoginUIRoot").SetActive(false);
        WebViewService.OpenURL("http://127.0.0.1:8080/notice.html");
        Assert.Null(((WebViewService)Object.FindObjectsOfType(typeof(WebViewService)).Single()).transform.parent);
    }

    [Fact]
    public void AnimationIgronTimeRunsItsClipOnRealTime()
    {
        Engine.Reset();
        Animation anim = Animated("ui", Clip("Idle", 2f, null, "Loop"));
        GameObject go = anim.gameObject;
        go.AddComponent<AnimationIgronTime>();
        // With timeScale 0, game time stays at 0 while the clip advances on real time.
        Time.timeScale = 0f;
        Run(11, 0.1f);
        Assert.Equal(0f, Time.time);
        // About one second of the 1.1 s of real time counts toward the 2 s loop, giving 0.5.
        Near(0.5f, anim["Idle"].normalizedTime);
        // Another 1.5 s takes the clip past its end, to about 2.5 s of a 2 s loop, so it has
        // wrapped below 0.5.
        Run(15, 0.1f);
        Assert.True(anim["Idle"].normalizedTime < 0.5f);
    }
}
