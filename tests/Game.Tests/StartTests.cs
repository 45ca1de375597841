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

    [Fact]
    public void SoundIsOnWithoutSavedSettings()
    {
        Engine.StartLogin();

        Assert.False(Main.musicSource.mute);
        Assert.False(Main.soundSources[0].mute);
    }
}
