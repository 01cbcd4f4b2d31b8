using UnityEngine;
using Xunit;

public class SettingsTests
{
    static bool On(string path) { return Engine.FindPath(path + "/On") != null; }

    [Fact]
    public void TheSoundSwitchIsKeptAcrossARestartAndWorksFromAGamesPopup()
    {
        Game.Start();
        Game.Do("click Btn_Settings");
        Game.Run(1);
        Game.Do("click Btn_Settings/Btn_Sound");
        Assert.False(SoundManager._obj.isSoundOn);
        Assert.True(SoundManager._obj._gameSounds[13].mute);

        Game.Restart();
        Assert.False(SoundManager._obj.isSoundOn);
        Assert.True(SoundManager._obj._gameSounds[13].mute);
        Assert.False(SoundManager._obj._gameSounds[0].mute);
        Game.Do("click Btn_Settings");
        Game.Run(1);
        Assert.False(On("Btn_Settings/Btn_Sound"));

        Game.Do("click Btn_CompVsMe");
        Game.Run(2);
        Assert.False(On("SoundPopup/Btn_Sound"));
        Game.Do("click SoundPopup/Btn_Sound");
        Assert.True(On("SoundPopup/Btn_Sound"));
        Assert.False(SoundManager._obj._gameSounds[13].mute);
        Assert.Equal(0, PlayerPrefs.GetInt("soundOn"));
        Assert.Empty(Game.Errors);
    }
}
