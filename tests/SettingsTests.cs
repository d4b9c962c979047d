using System;
using UnityEngine;
using Xunit;

/// <summary>
/// What the menu keeps for the player between starts: the shop's daily deal cooldown and the sound
/// settings.
/// </summary>
public class SettingsTests : GameTest
{
    private const string Deals = "Canvas/Shop/CardPage/Content/Items/";

    [Fact]
    public void AClaimedDailyDealStaysLockedOverARestartUntilItsCooldownHasPassed()
    {
        StartInMenu();
        Play("click Canvas/BottomBar/Shop", "wait 0.2", "click Canvas/Shop/Tabs/Cards", "wait 0.2", "click " + Deals + "FreeCoins", "wait 0.2");
        string claim = Play("click Canvas/Shop/ConfirmFree/Claim", "wait 0.5", "show " + Deals + "FreeCoins");
        Assert.DoesNotContain("!", claim);
        Assert.Contains("FreeCoins/Cooldown: 23:59:", claim);
        Assert.Equal(600, PlayerPrefs.GetInt(StaticDatagame.Coin));

        Restart();
        Play("wait 1", "click Canvas/BottomBar/Shop", "wait 0.2", "click Canvas/Shop/Tabs/Cards", "wait 0.2");
        Assert.Contains("not clickable", Play("click " + Deals + "FreeCoins"));

        // A claim a day and a second old stands for the day gone by.
        PlayerPrefs.SetString("DailyRewardCOIN", (DateTime.Now.AddSeconds(-86401)).Ticks.ToString());
        string offered = Play("wait 0.2", "show " + Deals + "FreeCoins", "click " + Deals + "FreeCoins", "wait 0.2", "show Canvas/Shop/ConfirmFree");
        Assert.DoesNotContain("!", offered);
        Assert.DoesNotContain("Cooldown", offered);
        Assert.Contains("ConfirmFree/Title: 100 coins", offered);
        Assert.False(PlayerPrefs.HasKey("DailyRewardCOIN"));
    }

    [Fact]
    public void MusicAndEffectsSwitchedOffStayOffOverARestart()
    {
        StartInMenu();
        Assert.True(SoundManager.Instance.AudioResources.isPlaying);
        Play("click Canvas/BottomBar/Setting", "wait 0.2", "click Canvas/Settings/Music", "click Canvas/Settings/Sfx", "wait 1");
        Assert.Equal("Off", PlayerPrefs.GetString("MusicState"));
        Assert.Equal("Off", PlayerPrefs.GetString("SfxState"));
        Assert.False(SoundManager.Instance.AudioResources.isPlaying);
        Assert.False(UpgradeSounds());

        Restart();
        Assert.False(SoundManager.Instance.AudioResources.isPlaying);
        Play("wait 1", "click Canvas/BottomBar/Setting", "wait 0.2");
        Assert.True(GuiMenuController.Instance.Setting.MusicButton.transform.GetChild(0).gameObject.activeSelf);
        Play("click Canvas/Settings/Music", "click Canvas/Settings/Sfx", "wait 0.2");
        Assert.True(SoundManager.Instance.AudioResources.isPlaying);
        Assert.True(UpgradeSounds());
    }

    /// <summary>Whether the card view's Upgrade button plays its sound (its SfxButtonController) now.</summary>
    private static bool UpgradeSounds()
    {
        GuiMenuController.Instance.ViewCardController.Upgrade_Button.GetComponent<SfxButtonController>().TaskOnClick();
        return GameObject.Find("TempAudio") != null;
    }
}
