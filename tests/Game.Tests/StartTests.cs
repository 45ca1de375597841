using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StartTests
{
    [Fact]
    public void LoginSceneStartsAndAppliesMuteSettings()
    {
        Engine.StartLogin(() => { PlayerPrefs.SetInt("sgpSE", 1); PlayerPrefs.SetInt("sgpBGM", 1); });

        Assert.NotNull(Main.panelSGLogin);
        Assert.True(Main.musicSource.mute);
        Assert.All(Main.soundSources, s => Assert.True(s.mute));
        Assert.True(Engine.RunUntil(() => Main.panelSGLogin.panelMainGo.activeSelf));
    }

    // The back key on the login screen: the SDK keeps the game, so the open notice is closed.
    [Fact]
    public void BackKeyClosesTheNotice()
    {
        Engine.StartLogin();
        Assert.True(Engine.RunUntil(() => Main.panelSGLogin.noticeGo.activeSelf));

        Input.SimulateKeyDown(KeyCode.Escape);
        Engine.Frames(1);

        Assert.True(Engine.RunUntil(() => !Main.panelSGLogin.noticeGo.activeSelf));
        Assert.True(Main.panelSGLogin.panelMainGo.activeSelf);
    }
}
