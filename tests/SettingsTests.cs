/*
 * Checks that switching music and sound effects off is saved to PlayerPrefs and survives a
 * restart, and that switching both on again brings back the music and the Upgrade button's click
 * sound.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// What the menu keeps for the player between starts: the sound settings.
/// </summary>
public class SettingsTests : GameTest
{
    [Fact]
    public void MusicAndEffectsSwitchedOffStayOffOverARestart()
    {
        StartInMenu();
        Assert.True(SoundManager.Instance.AudioResources.isPlaying);
        // Opens the settings panel and toggles both switches once, from on to off.
        Play("click Canvas/BottomBar/Setting", "wait 0.2", "click Canvas/Settings/Music", "click Canvas/Settings/Sfx", "wait 1");
        Assert.Equal("Off", PlayerPrefs.GetString("MusicState"));
        Assert.Equal("Off", PlayerPrefs.GetString("SfxState"));
        Assert.False(SoundManager.Instance.AudioResources.isPlaying);
        Assert.False(UpgradeSounds());

        Restart();
        Assert.False(SoundManager.Instance.AudioResources.isPlaying);
        Play("wait 1", "click Canvas/BottomBar/Setting", "wait 0.2");
        // After the restart, and before anything is toggled, the Music button's first child is
        // expected to be shown.
        Assert.True(GuiMenuController.Instance.Setting.MusicButton.transform.GetChild(0).gameObject.activeSelf);
        Play("click Canvas/Settings/Music", "click Canvas/Settings/Sfx", "wait 0.2");
        Assert.True(SoundManager.Instance.AudioResources.isPlaying);
        Assert.True(UpgradeSounds());
    }

    /// <summary>Whether the card view's Upgrade button plays its sound (its SfxButtonController) now.</summary>
    private static bool UpgradeSounds()
    {
        GuiMenuController.Instance.ViewCardController.Upgrade_Button.GetComponent<SfxButtonController>().TaskOnClick();
        // A played click leaves an object named TempAudio behind, so finding none means no sound
        // played.
        return GameObject.Find("TempAudio") != null;
    }
}
