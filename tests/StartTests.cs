/*
 * Adds coins to the player's data, resets the engine loop and opens the menu, then checks the
 * header values and clicks each bottom-bar button in turn, going back to Map after each so every
 * panel is opened from the same starting tab.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void MenuShowsTheSavedPlayerAndEachBottomButtonOpensItsPanel()
    {
        StartGame().UserData.UpdateCoin(734);
        EngineLoop.Reset();
        GuiMenuController menu = StartInMenu();

        string header = Play("show Canvas/Header");
        Assert.Contains("Level: 1", header);
        Assert.Contains("Coin/Amount: 1234", header);
        Assert.Contains("Gem/Amount: 50", header);

        (string button, int index, GameObject panel)[] tabs =
        {
            ("Shop", 0, menu.Shop.gameObject), ("Cards", 1, menu.Card.gameObject), ("Arena", 2, menu.Arena.gameObject),
            ("Setting", 4, menu.Setting.gameObject), ("DailyBonus", 7, menu.CanvasDailyBonus),
        };
        foreach (var tab in tabs)
        {
            // Any "!" in the Play output counts as a fault; the index and panel checks then tie
            // each button to its own panel.
            Assert.DoesNotContain("!", Play("click Canvas/BottomBar/" + tab.button, "wait 0.2"));
            Assert.Equal(tab.index, menu.CurrentIndex);
            Assert.True(tab.panel.activeInHierarchy, tab.button);
            Play("click Canvas/BottomBar/Map", "wait 0.2");
            Assert.Equal(3, menu.CurrentIndex);
            Assert.False(tab.panel.activeInHierarchy, tab.button);
        }
    }
}
