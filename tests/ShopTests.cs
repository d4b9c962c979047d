/*
 * Drives the shop through the menu with scripted clicks and waits, then checks balances, owned
 * card copies, saved offers and popups against the game's data tables. OpenShop sets the gem
 * balance before the shop opens, so each test starts from a known amount, and the tests expect
 * coins to start at 500. Funds are read back from PlayerPrefs and copies from Gamemanager's user
 * data. Chests are tapped open with OpenChest until their panel closes. Several tests restart the
 * game or reload a scene to show that state carries over.
 */
using System.IO;
using System.Linq;
using SIS;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Path prefixes for the card offers and for the popup with its Ok button.
    /// </summary>
    private const string Cards = "Canvas/Shop/CardPage/Content/", Popup = "Canvas/Popup/OkPopup/";

    /// <summary>
    /// Funds are read straight from PlayerPrefs under the game's keys, so they reflect the stored
    /// balance rather than what a label shows.
    /// </summary>
    private static int Gems { get { return PlayerPrefs.GetInt(StaticDatagame.Gem); } }
    private static int Coins { get { return PlayerPrefs.GetInt(StaticDatagame.Coin); } }

    /// <summary>
    /// Number of copies of card id the player owns. An id with no entry counts as 0, so a first
    /// purchase reads 0 before and 1 after.
    /// </summary>
    private static int Copies(int id)
    {
        UserData user = Gamemanager.Instance.UserData;
        return user.EnemyUserData.ContainsKey(id) ? user.EnemyUserData[id].EnemyCard : 0;
    }

    private static GuiMenuController OpenShop(int gems, string tab)
    {
        GuiMenuController menu = StartInMenu();
        // Adds the difference to the current balance, which leaves exactly gems. With 30 stored
        // and 100 asked for, it adds 70; a negative difference lowers the balance.
        DBManager.IncreaseFunds(StaticDatagame.Gem, gems - Gems);
        Play("click Canvas/BottomBar/Shop", "wait 0.2", "click Canvas/Shop/Tabs/" + tab);
        return menu;
    }

    /// <summary>Taps through an opened shop chest until it closes.</summary>
    private static void OpenChest(GuiMenuController menu)
    {
        Play("wait 1");
        // At most 30 taps 0.6 s apart, about 18 s in all, so a chest that never closes ends the
        // loop and the following asserts fail instead of the test hanging.
        for (int i = 0; i < 30 && menu.ShopBuyChestObject.activeSelf; i++) Play("click Canvas/ShopChest/Opening/Next", "wait 0.6");
    }

    [Fact]
    public void TheShopShowsTheFundsAndItsTabsAndTheHeaderSnapToTheirPage()
    {
        GuiMenuController menu = OpenShop(100, "Gems");
        ShopController shop = menu.Shop;
        string shown = Play("show Canvas/Shop");
        // A fresh start shows 500 coins, and the gem label shows the balance OpenShop just set.
        Assert.Contains("Shop/Coin/Amount: 500", shown);
        Assert.Contains("Shop/Gem/Amount: 100", shown);

        (string tab, GameObject page)[] tabs =
        {
            ("Coins", shop.ItemCardCoin), ("Cards", shop.ItemCard), ("Chests", shop.ItemChest), ("Sale", shop.ItemSaleShop), ("Gems", shop.ItemCardGem),
        };
        foreach (var t in tabs)
        {
            Play("click Canvas/Shop/Tabs/" + t.tab);
            // Exactly one of the five pages may be active: the one for the clicked tab.
            Assert.Equal(new[] { t.page }, tabs.Select(x => x.page).Where(p => p.activeSelf));
            Assert.True(menu.Shop.transform.Find("Tabs/" + t.tab + "/Selected").gameObject.activeSelf, t.tab);
        }

        // Bought in the shop, shown when it opens again (the header has not been shown again).
        Play("click Canvas/BottomBar/Map", "wait 0.2", "click Canvas/Header/Coin/Add", "wait 0.2");
        // The header's add-coins button opens the shop on the coin page.
        Assert.True(shop.ItemCardCoin.activeSelf);
        Play("click Canvas/Shop/CoinPage/Content/Items/coin_pack_1", "click Canvas/Shop/Confirm/Claim", "click " + Popup + "Ok");
        shown = Play("click Canvas/BottomBar/Map", "wait 0.2", "click Canvas/BottomBar/Shop", "wait 0.2", "show Canvas/Shop");
        // The coin pack costs 60 gems and grants 1000 coins: 100 − 60 = 40 gems and 500 + 1000 =
        // 1500 coins.
        Assert.Contains("Shop/Coin/Amount: 1500", shown);
        Assert.Contains("Shop/Gem/Amount: 40", shown);
    }

    [Fact]
    public void ACardOfferBoughtWithGemsGrantsTheCardRaisesItsSavedPriceAndIsRenewedWhenAsked()
    {
        GuiMenuController menu = OpenShop(150, "Cards");
        var offers = Gamemanager.Instance.CardShopData.DataSellCard.IdCostDictionary;
        // The first offer's card and its current copies, read before buying so that gains are
        // measured against them.
        int id = offers[0].idCard, copies = Copies(id);
        string item = Cards + "common_card_0";
        Assert.Contains(item + "/Price: 10", Play("show " + item));

        Play("click " + item, "click Canvas/Shop/Confirm/Claim");
        Assert.Equal(copies + 1, Copies(id));
        // The first offer costs 10 gems: 150 − 10 = 140.
        Assert.Equal(140, Gems);
        Assert.Contains(item + "/Price: 20", Play("show " + item));

        // The price steps up to the last one and stays; too few gems is refused with the failure popup.
        for (int i = 0; i < 4; i++) Play("click Canvas/Shop/Confirm/Claim");
        Assert.Equal(0, Gems);
        Assert.Contains(item + "/Price: 50", Play("show " + item));
        // With 0 gems the 50-gem price is refused and the failure popup is shown, while copies
        // stay at five more than before.
        string refused = Play("click Canvas/Shop/Confirm/Claim", "show " + Popup);
        Assert.Contains("Description: TxtShopGemPurchaseFailDescription", refused);
        Assert.Equal(copies + 5, Copies(id));
        Assert.Equal(0, Gems);

        // The offer and its raised price come back from persistentDataPath after a restart; the
        // card, now at its last level, is still sold.
        PlayerPrefs.SetInt(StaticDatagame.EnemyLevel + id, Gamemanager.Instance.DatalevelEnemy[id].Count);
        // Gives 50 gems, exactly the raised price, for one buy after the restart.
        DBManager.IncreaseFunds(StaticDatagame.Gem, 50);
        Restart();
        menu = GuiMenuController.Instance;
        Play("wait 1", "click Canvas/BottomBar/Shop", "wait 0.2", "click Canvas/Shop/Tabs/Cards");
        Assert.Contains(item + "/Price: 50", Play("show " + item));
        Assert.Equal(id, Gamemanager.Instance.CardShopData.DataSellCard.IdCostDictionary[0].idCard);
        Assert.DoesNotContain("!", Play("click " + item, "click Canvas/Shop/Confirm/Claim", "click Canvas/Shop/Confirm/Close"));
        // One more copy and the 50 gems spent: copies + 6 and 0 gems.
        Assert.Equal((copies + 6, 0), (Copies(id), Gems));

        // A renewal asked for (the daily refresh) deals a new offer the next time the shop opens.
        PlayerPrefs.SetInt(StaticDatagame.HasResetCardInShop, 1);
        Play("click Canvas/BottomBar/Map", "wait 0.2", "click Canvas/BottomBar/Shop", "wait 0.2", "click Canvas/Shop/Tabs/Cards");
        // Opening the shop consumes the flag by deleting its key, so the renewal happens once.
        Assert.False(PlayerPrefs.HasKey(StaticDatagame.HasResetCardInShop));
        offers = Gamemanager.Instance.CardShopData.DataSellCard.IdCostDictionary;
        // The new offer starts again at the first price, 10.
        Assert.Equal(10, offers[0].currentCost);
        Assert.Contains(item + "/Price: 10", Play("show " + item));
        // The content holds one child per offer plus one more; the Items group of daily deals sits
        // under the same Content.
        Assert.Equal(offers.Count + 1, menu.Shop.contentCardInShop.transform.childCount);
        Restart();
        // After a restart the renewed offer, still at 10, is the one that loads.
        Assert.Equal(10, Gamemanager.Instance.CardShopData.DataSellCard.IdCostDictionary[0].currentCost);
    }

    [Fact]
    public void TheOfferIsDealtForTheLevelBandAndAFreshOfferIsNotDealtAgain()
    {
        StartInMenu();
        // Level 15 is set as both the current and the highest map level, which the test expects to
        // fall in the third band, CardData[2].
        PlayerPrefs.SetInt(StaticDatagame.CurrentLevel, 15);
        PlayerPrefs.SetInt(StaticDatagame.MaxLevelMap, 15);
        // Removing the saved offer file makes the restart deal a new offer instead of loading the
        // old one.
        File.Delete(Path.Combine(DataPath, "aprius.lu"));
        Gamemanager game = Restart();
        CardInShopData band = game.CardShopData.CardData[2];
        var offers = game.CardShopData.DataSellCard.IdCostDictionary;
        // Offer keys run from 0 to Count − 1 with no gaps, so index 0 is the first slot.
        Assert.Equal(Enumerable.Range(0, offers.Count), offers.Keys);
        Assert.Equal(Gamemanager.KindCard.Common, offers[0].kindCard);
        Assert.Equal(Gamemanager.KindCard.Rare, offers[1].kindCard);
        foreach (var o in offers.Values)
        {
            // Picks the band's card pool and price list for the offer's kind; any kind other than
            // the first three uses the legend lists.
            var (pool, costs) = o.kindCard switch
            {
                Gamemanager.KindCard.Common => (band.CommonCards, band.CostCommons),
                Gamemanager.KindCard.Rare => (band.RareCards, band.CostRares),
                Gamemanager.KindCard.Epic => (band.EpicCards, band.CostEpics),
                _ => (band.LegendCards, band.CostLegendaris),
            };
            Assert.Contains(o.idCard, pool);
            // A fresh offer starts at the first price and can be bought once per price step, so a
            // list of five costs allows five buys.
            Assert.Equal(costs[0], o.currentCost);
            Assert.Equal(costs.Count, o.maxCountCanBuy);
        }

        // Dealt while loading, the offer is not dealt again by a renewal asked for in the same run.
        PlayerPrefs.SetInt(StaticDatagame.HasResetCardInShop, 1);
        Play("wait 1", "click Canvas/BottomBar/Shop", "wait 0.2");
        Assert.False(PlayerPrefs.HasKey(StaticDatagame.HasResetCardInShop));
        // The very same dictionary instance, so nothing was dealt again.
        Assert.Same(offers, game.CardShopData.DataSellCard.IdCostDictionary);
    }

    [Fact]
    public void AChestBoughtWithGemsIsDrawnByItsRatesRevealedCardByCardAndPaid()
    {
        GuiMenuController menu = OpenShop(300, "Chests");
        Gamemanager game = Gamemanager.Instance;
        ChestInShopData table = game.DataChestInShop[1];
        // Copies of each card id from 1 to MaxEnemyCount, stored at index id − 1 and taken before
        // the chest is bought.
        int[] before = Enumerable.Range(1, StaticDatagame.MaxEnemyCount).Select(Copies).ToArray();

        string contents = Play("click Canvas/Shop/ChestPage/Content/Items/rare_chest_1", "show Canvas/Shop/Confirm");
        Assert.DoesNotContain("!", contents);
        // The confirm panel lists the rare card count taken from element 0 of the rare chest's
        // rare counts.
        Assert.Contains("ChestInfo/Rare/Amount: " + table.NumberCardRareChestRare[0], contents);
        Play("click Canvas/Shop/Confirm/Claim");
        // The rare chest costs 210 gems and pays back its gem reward: 300 − 210 + RareChestGem.
        Assert.Equal(300 - 210 + game.DataCoinGemInChestShop[1].RareChestGem, Gems);
        Assert.True(menu.ShopBuyChestObject.activeSelf);
        var drawn = game.IdNumberCardEnemyChestInShop;
        // The drawn copies, summed by pool, must match the chest's common and rare counts.
        Assert.Equal(table.NumberCardCommonChestRare[1], drawn.Where(c => table.CommonCards.Contains(c.Key)).Sum(c => c.Value));
        Assert.Equal(table.NumberCardRareChestRare[1], drawn.Where(c => table.RareCards.Contains(c.Key)).Sum(c => c.Value));
        Assert.All(drawn.Keys, id => Assert.Contains(id, table.CommonCards.Concat(table.RareCards).Concat(table.EpicCards).Concat(table.LegendCards)));

        // One card shows at a time; the collection and the coins grow as they are revealed.
        string first = Play("wait 1", "show Canvas/ShopChest");
        // Only one card view exists at a time while the chest is revealed.
        Assert.Single(menu.ShopBuyChestObject.GetComponentsInChildren<ChestCardata>());
        // The first revealed card has already been added to the collection.
        Assert.Equal(before[drawn.Keys.First() - 1] + drawn.Values.First(), Copies(drawn.Keys.First()));
        Assert.Contains("ChestCard(Clone)/Bonus: X" + drawn.Values.First(), first);
        var images = menu.ShopBuyChestObject.GetComponentInChildren<ChestImageAnimationController>();
        // Only the third chest image is active, and it plays animation2.
        Assert.Equal(new[] { images.ListChestAnimations[2] }, images.ListChestAnimations.Where(c => c.gameObject.activeSelf));
        Assert.Equal("animation2", images.ListChestAnimations[2].GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
        OpenChest(menu);
        Assert.All(drawn, c => Assert.Equal(before[c.Key - 1] + c.Value, Copies(c.Key)));
        // The chest's coins are paid once it is fully opened: 500 + RareChestCoin.
        Assert.Equal(500 + game.DataCoinGemInChestShop[1].RareChestCoin, Coins);
        Assert.False(menu.ShopBuyChestObject.activeSelf);
        // Inactive children are searched too, so no last-card view may be left, even a hidden one.
        Assert.Empty(menu.ShopBuyChestObject.GetComponentsInChildren<LastCardata>(true));

        // Back in the shop, the header shows the gems left and the bottom bar leads out.
        Assert.Contains("Header/Gem/Amount: " + Gems, Play("wait 0.5", "show Canvas/Header/Gem"));
        Assert.DoesNotContain("!", Play("click Canvas/BottomBar/Map", "wait 0.5"));
        Assert.False(menu.Shop.gameObject.activeSelf);
        Assert.True(menu.WorldMapScrollview.activeSelf);
    }

    [Fact]
    public void EachDailyDealIsClaimedOnceAndItsVideoFindsNoAd()
    {
        GuiMenuController menu = OpenShop(50, "Cards");
        string deals = "Canvas/Shop/CardPage/Content/Items/";

        // With no video ad to show, the video choice ends in the not-available popup and grants
        // nothing.
        string video = Play("click " + deals + "FreeCoins", "click Canvas/Shop/ConfirmFree/Video", "show " + Popup);
        Assert.Contains("Description: TxtVideoNotAvaiable", video);
        Assert.Equal(500, Coins);
        string claimed = Play("click " + Popup + "Ok", "click Canvas/Shop/ConfirmFree/Claim", "show " + Popup, "wait 1", "show " + deals + "FreeCoins");
        Assert.Contains("Description: TxtShopCoinPurchaseSuccessDescription1", claimed);
        // A 24-hour cooldown read about a second after claiming shows 23:59:5x.
        Assert.Contains("FreeCoins/Cooldown: 23:59:5", claimed);
        // The free coins add 100: 500 + 100.
        Assert.Equal(600, Coins);
        // A claimed deal can't be clicked again until its cooldown ends.
        Assert.Contains("not clickable", Play("click " + deals + "FreeCoins"));
        Assert.Equal(600, Coins);

        Play("click " + Popup + "Ok", "click " + deals + "FreeGems", "click Canvas/Shop/ConfirmFree/Claim", "click " + Popup + "Ok");
        // The free gems add 10: 50 + 10.
        Assert.Equal(60, Gems);
        int copies = Copies(1);
        Play("click " + deals + "FreeCard", "click Canvas/Shop/ConfirmFree/Claim", "click " + Popup + "Ok");
        Assert.Equal(copies + 1, Copies(1));
        Play("click " + deals + "FreeChest");
        // The free chest opens directly, with its draw already set before OpenChest taps through
        // it.
        Assert.NotEmpty(Gamemanager.Instance.IdNumberCardEnemyChestInShop);
        OpenChest(menu);
        Assert.Equal(600 + Gamemanager.Instance.DataCoinGemInChestShop[1].FreeChestCoin, Coins);
        Assert.Contains("Header/Coin/Amount: " + Coins, Play("wait 1", "show Canvas/Header/Coin"));
        // Each claim stores a PlayerPrefs key named DailyReward plus the reward's name.
        Assert.All(new[] { "COIN", "GEM", "CARD", "CHEST" }, reward => Assert.True(PlayerPrefs.HasKey("DailyReward" + reward)));
    }

    [Fact]
    public void PacksGoThroughSisAndItsListenerOnceAndRealMoneyIsNeverTaken()
    {
        GuiMenuController menu = OpenShop(50, "Coins");
        // 50 gems can't pay for the 60-gem coin pack, so the failure popup appears and nothing
        // changes.
        string failed = Play("click Canvas/Shop/CoinPage/Content/Items/coin_pack_1", "click Canvas/Shop/Confirm/Claim", "show " + Popup);
        Assert.Contains("Title: TxtShopGemPurchaseFailTitle", failed);
        Assert.Contains("Description: TxtShopGemPurchaseFailDescription", failed);
        Assert.Equal((500, 50), (Coins, Gems));
        Play("click " + Popup + "Ok", "click Canvas/Shop/Confirm/Close", "click Canvas/Shop/Tabs/Chests",
            "click Canvas/Shop/ChestPage/Content/Items/rare_chest_1", "click Canvas/Shop/Confirm/Claim");
        // The 210-gem chest is refused too, and no chest opens.
        Assert.False(menu.ShopBuyChestObject.activeSelf);
        Assert.Equal(50, Gems);

        foreach (string pack in new[] { "GemPage/Content/Items/gem_pack_1", "SalePage/Packs/monthly_pack" })
        {
            // Dismisses the popup left by the previous attempt before switching tab.
            Play("click " + Popup + "Ok", "click Canvas/Shop/Confirm/Close", "click Canvas/Shop/Tabs/" + (pack.StartsWith("Gem") ? "Gems" : "Sale"));
            string unpaid = Play("click Canvas/Shop/" + pack, "click Canvas/Shop/Confirm/Claim", "show " + Popup);
            // Real-money packs end in the not-paid error and grant nothing.
            Assert.Contains("Description: " + IAPManager.NotPaidError, unpaid);
            Assert.Equal(50, Gems);
        }

        // The menu opened again through the loading scene: the listener still answers each purchase once.
        UnityEngine.SceneManagement.SceneManager.LoadScene("EventHorizon");
        Play("wait 1");
        DBManager.IncreaseFunds(StaticDatagame.Gem, 50);
        Play("click Canvas/BottomBar/Shop", "wait 0.2", "click Canvas/Shop/Tabs/Coins",
            "click Canvas/Shop/CoinPage/Content/Items/coin_pack_1", "click Canvas/Shop/Confirm/Claim");
        // Answered once, 100 gems buy the pack: 100 − 60 = 40 gems and 500 + 1000 = 1500 coins. A
        // second answer would change both numbers again.
        Assert.Equal((1500, 40), (Coins, Gems));

        // Only a test's own call pays for real money: a gem pack, then the monthly pack and its chest.
        IAPManager.CompletePaidPurchaseForTest("gem_pack_1");
        // gem_pack_1 adds 210 gems: 40 + 210 = 250.
        Assert.Equal(250, Gems);
        Assert.Contains("Description: TxtShopGemDescription1", Play("show " + Popup));
        IAPManager.CompletePaidPurchaseForTest("monthly_pack");
        Assert.Equal(250 + Gamemanager.Instance.DataCoinGemInChestShop[1].LegendaryChestGem, Gems);
        // The scene reload replaced the menu, so the current instance is fetched before its chest
        // panel is checked.
        menu = GuiMenuController.Instance;
        Play("click " + Popup + "Ok");
        Assert.True(menu.ShopBuyChestObject.activeSelf);
        OpenChest(menu);
        // The monthly pack's chest pays LegendaryChestCoin on top of the 1500 coins.
        Assert.Equal(1500 + Gamemanager.Instance.DataCoinGemInChestShop[1].LegendaryChestCoin, Coins);
    }
}
