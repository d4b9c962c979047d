using System;
using UnityEngine;
using Xunit;

public class DailyBonusTests : GameTest
{
    [Fact]
    public void TheDailyBonusShowsItsDaysAndAnotherTabClosesIt()
    {
        GuiMenuController menu = StartInMenu();

        string panel = Play("click Canvas/Header/DailyBonus", "wait 0.2", "show Canvas/DailyBonus");
        Assert.Equal(7, menu.CurrentIndex);
        Assert.Contains("Rewards/Day1/Day: Day 1", panel);
        Assert.Contains("Rewards/Day7/Day: Day 7", panel);

        Play("click Canvas/BottomBar/Map", "wait 0.2");
        Assert.Equal(3, menu.CurrentIndex);
        Assert.False(menu.CanvasDailyBonus.activeSelf);
        Assert.True(menu.WorldMapScrollview.activeSelf);
    }

    [Fact]
    public void ADayAfterTheLastRefreshTheShopDealsNewCardsOnceAndTheCooldownStartsAgain()
    {
        const string lastRefresh = "LastRefreshCardInShop";
        StartInMenu();
        Play("click Canvas/BottomBar/Shop", "wait 0.5");
        Assert.False(PlayerPrefs.HasKey(StaticDatagame.HasResetCardInShop));

        Restart();
        Play("wait 1");
        Assert.False(PlayerPrefs.HasKey(StaticDatagame.HasResetCardInShop));
        var offer = Gamemanager.Instance.CardShopData.DataSellCard.IdCostDictionary;

        PlayerPrefs.SetString(lastRefresh, DateTime.Now.AddHours(-25).Ticks.ToString());
        Play("wait 0.1");
        Assert.True(PlayerPrefs.HasKey(StaticDatagame.HasResetCardInShop));
        Assert.InRange(new DateTime(long.Parse(PlayerPrefs.GetString(lastRefresh))), DateTime.Now.AddMinutes(-1), DateTime.Now);

        Play("click Canvas/BottomBar/Shop", "wait 0.5");
        var dealt = Gamemanager.Instance.CardShopData.DataSellCard.IdCostDictionary;
        Assert.NotSame(offer, dealt);
        Play("click Canvas/BottomBar/Map", "wait 0.2", "click Canvas/BottomBar/Shop", "wait 0.5");
        Assert.Same(dealt, Gamemanager.Instance.CardShopData.DataSellCard.IdCostDictionary);
    }
}
