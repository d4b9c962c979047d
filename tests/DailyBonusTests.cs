/*
 * Checks the shop's daily timers through the host's prompt. Card deals are dealt again once their
 * saved refresh time is over a day old. A claimed free deal stays locked across a restart until
 * its saved claim time is over a day old. Both tests move time by writing back-dated tick strings
 * into PlayerPrefs instead of waiting.
 */
using System;
using UnityEngine;
using Xunit;

public class DailyBonusTests : GameTest
{
    /// <summary>
    /// Path prefix of the card page's deal buttons; a button name is appended to it.
    /// </summary>
    private const string Deals = "Canvas/Shop/CardPage/Content/Items/";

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

        // Setting the refresh 25 hours back makes a refresh due. After the next short wait the
        // reset flag exists and the stored refresh time lies within the last minute.
        PlayerPrefs.SetString(lastRefresh, DateTime.Now.AddHours(-25).Ticks.ToString());
        Play("wait 0.1");
        Assert.True(PlayerPrefs.HasKey(StaticDatagame.HasResetCardInShop));
        Assert.InRange(new DateTime(long.Parse(PlayerPrefs.GetString(lastRefresh))), DateTime.Now.AddMinutes(-1), DateTime.Now);

        Play("click Canvas/BottomBar/Shop", "wait 0.5");
        var dealt = Gamemanager.Instance.CardShopData.DataSellCard.IdCostDictionary;
        // NotSame shows the deals were dealt anew. Same, after leaving for the map and reopening
        // the shop, shows they were not dealt a second time.
        Assert.NotSame(offer, dealt);
        Play("click Canvas/BottomBar/Map", "wait 0.2", "click Canvas/BottomBar/Shop", "wait 0.5");
        Assert.Same(dealt, Gamemanager.Instance.CardShopData.DataSellCard.IdCostDictionary);
    }

    [Fact]
    public void AClaimedDailyDealStaysLockedOverARestartUntilItsCooldownHasPassed()
    {
        StartInMenu();
        Play("click Canvas/BottomBar/Shop", "wait 0.2", "click Canvas/Shop/Tabs/Cards", "wait 0.2", "click " + Deals + "FreeCoins", "wait 0.2", "click Canvas/Shop/ConfirmFree/Claim");
        Restart();
        Play("wait 1", "click Canvas/BottomBar/Shop", "wait 0.2", "click Canvas/Shop/Tabs/Cards", "wait 0.2");
        Assert.Contains("not clickable", Play("click " + Deals + "FreeCoins"));

        // A claim a day and a second old stands for the day gone by.
        PlayerPrefs.SetString("DailyRewardCOIN", (DateTime.Now.AddSeconds(-86401)).Ticks.ToString());
        // The test expects the claim to be offered again: a 100-coin confirm title, no error line,
        // no cooldown text, and the claim key gone after the click.
        string offered = Play("wait 0.2", "show " + Deals + "FreeCoins", "click " + Deals + "FreeCoins", "wait 0.2", "show Canvas/Shop/ConfirmFree");
        Assert.DoesNotContain("!", offered);
        Assert.DoesNotContain("Cooldown", offered);
        Assert.Contains("ConfirmFree/Title: 100 coins", offered);
        Assert.False(PlayerPrefs.HasKey("DailyRewardCOIN"));
    }
}
