/*
 * Menu tests for the cards panel. Each starts from a saved player changed by PlayerPrefs keys,
 * drives the UI through Play's click, drag and show steps, then checks the shown text, component
 * state, PlayerPrefs and, after Restart, the reloaded UserData. Collection paths name cards by
 * their place among owned cards, not by id. With the six starting cards plus 7 and 8 owned, Card7
 * is the Ninja (7); with only 8 added, Card7 is the Bomber. The copy needs the tests rely on are 2
 * at level 1, 4 at level 2 and 10 at level 3, and the starting purse is 500 coins.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The cards panel: collection, card view, upgrade and battle decks, played as the host builds them.</summary>
public class CardTests : GameTest
{
    /// <summary>
    /// Prefix of the collection content; its children are numbered by position among owned cards.
    /// </summary>
    private const string Collection = "Canvas/Cards/Collection/Content/";

    private static T At<T>(string path) where T : Component
    {
        // Looks the object up by full path through the host's command tree and returns its T
        // component.
        return Host.Commands.Find(path).GetComponent<T>();
    }

    /// <summary>A saved player (the new player's six cards in every deck) with these changes, in the cards panel.</summary>
    private static GuiMenuController CardsOf(params (string key, int value)[] prefs)
    {
        GuiMenuController menu = MenuAfter(prefs);
        // Opens the cards tab from the bottom bar; the click must leave no "!" in Play's output.
        Assert.DoesNotContain("!", Play("click Canvas/BottomBar/Cards", "wait 0.5"));
        return menu;
    }

    [Fact]
    public void CollectionShowsOwnedCardsAndTheNotFoundOnesAndTheNewMarkerGoesOnceSeen()
    {
        GuiMenuController menu = CardsOf(("EnemyLevel7", 1), ("EnemyCard7", 3), ("EnemyCardStatus7", 1), ("EnemyLevel8", 2), ("EnemyCard8", 1));

        string shown = Play("show " + Collection);
        // Copies read owned/needed: 3/2 for the Ninja at level 1, 1/4 for the Bomber at level 2.
        Assert.Contains("Card7/Energy: 4", shown);
        Assert.Contains("Card7/CardBar/Copies: 3/2", shown);
        Assert.Contains("Card8/Level: 2", shown);
        Assert.Contains("Card8/CardBar/Copies: 1/4", shown);
        var ninja = At<CardButtonController>(Collection + "Card7");
        var bomber = At<CardButtonController>(Collection + "Card8");
        // The two cards get different tall borders, 1 and 0. Only the Ninja, with 3 copies against
        // 2 needed, shows the full-upgrade marker, and only it has EnemyCardStatus set.
        Assert.Equal(Gamemanager.Instance.TypeBoderCardTall[1], ninja.CardBg.sprite);
        Assert.Equal(Gamemanager.Instance.TypeBoderCardTall[0], bomber.CardBg.sprite);
        Assert.True(ninja.FullCardUpgrade.gameObject.activeSelf);
        Assert.False(bomber.FullCardUpgrade.gameObject.activeSelf);
        Assert.True(ninja.Status.gameObject.activeSelf);
        Assert.False(bomber.Status.gameObject.activeSelf);
        // Cards in the chosen deck are dimmed: Card1 is a starting card in deck 1, the Ninja is
        // not. Card9 is hidden because only eight cards are owned.
        Assert.True(At<CardButtonController>(Collection + "Card1").BlackBG.gameObject.activeSelf);
        Assert.False(ninja.BlackBG.gameObject.activeSelf);
        Assert.False(Host.Commands.Find(Collection + "Card9").activeSelf);

        // The not-found list holds ids never owned. It starts at 9, and its size, 40 less the
        // eight owned and the hidden ids, treats 40 ids as the full range.
        var notFound = menu.Card.CardNotFoundController.GetComponentsInChildren<EnemyNotFoundViewController>().Select(v => v.EnemyId).ToList();
        Assert.Equal(9, notFound[0]);
        Assert.Equal(40 - 8 - StaticDatagame.EnemyHide.Count, notFound.Count);
        Assert.DoesNotContain(notFound, id => id <= 8 || StaticDatagame.EnemyHide.Contains(id));

        // Cards found later leave the list one by one, the last one shown as well.
        var views = menu.Card.CardNotFoundController.GetComponentsInChildren<EnemyNotFoundViewController>();
        menu.Card.CardNotFoundController.RemoveCard(views[0].EnemyId);
        menu.Card.CardNotFoundController.RemoveCard(views[views.Length - 1].EnemyId);
        Assert.Equal(views.Length - 2, menu.Card.CardNotFoundController.GetComponentsInChildren<EnemyNotFoundViewController>().Length);

        Assert.DoesNotContain("!", Play("click " + Collection + "Card7", "wait 0.5", "click Canvas/CardView/View/Close", "wait 0.5"));
        // Opening and closing the card view clears the new marker, both in PlayerPrefs and on the
        // button.
        Assert.Equal(0, PlayerPrefs.GetInt("EnemyCardStatus7"));
        Assert.False(ninja.Status.gameObject.activeSelf);
    }

    [Fact]
    public void CardViewShowsTheCardItsSkillsAndClosesWithX()
    {
        GuiMenuController menu = CardsOf(("EnemyLevel7", 1), ("EnemyCard7", 0));

        // Here Card7 is the Ninja at level 1 with no copies, hence 0/2; the preview object is
        // named by id.
        string view = Play("click " + Collection + "Card7", "wait 0.5", "show Canvas/CardView");
        Assert.Contains("Panel/Name: Ninja", view);
        Assert.Contains("Panel/Kind: Rare", view);
        Assert.Contains("Panel/Level: 1", view);
        Assert.Contains("Damage/Value: 70", view);
        Assert.Contains("Health/Value: 300", view);
        Assert.Contains("Speed/Value: Fast", view);
        Assert.Contains("AttackSpeed/Value: Fast", view);
        Assert.Contains("Type/Value: TxtCardTypeDamage", view);
        Assert.Contains("Panel/Copies: 0/2", view);
        Assert.True(Host.Commands.Find("EnemyPreview/Unit7").activeSelf);

        // Ninja's skills 9 and 19 unlock at levels 1 and 4.
        var skills = menu.ViewCardController.SkillSetUp.GetComponentsInChildren<ViewInformationSkill>();
        // Only the level 1 skill is open. The lock on skill 19 gets its unlock level through the
        // VALUE parameter.
        Assert.Equal(new[] { 9, 19 }, skills.Select(s => s.idSkill));
        Assert.False(skills[0].Lock.gameObject.activeSelf);
        Assert.True(skills[1].Lock.gameObject.activeSelf);
        Assert.Equal("4", skills[1].Lock.GetComponentInChildren<I2.Loc.LocalizationParamsManager>()._Params.Single(p => p.Name == "VALUE").Value);

        // Pressing a skill opens its panel and greys its name; releasing hides the panel again.
        EngineLoop.Send(skills[1], "OnMouseDown");
        Assert.Contains("SkillPanel/Name: NameSkill19", Play("show Canvas/CardView"));
        Assert.Equal(Color.gray, skills[1].TextNameSkill.color);
        EngineLoop.Send(skills[1], "OnMouseUp");
        Assert.False(skills[1].skillPanel.activeSelf);

        // Close hides the card view and brings back the cards panel.
        Assert.DoesNotContain("!", Play("click Canvas/CardView/View/Close", "wait 0.5"));
        Assert.False(menu.ViewCardController.gameObject.activeSelf);
        Assert.True(menu.Card.gameObject.activeSelf);
    }

    [Fact]
    public void ThePreviewUnitStartsAClipWithItsOwnLoopAndPlaysNoneToClear()
    {
        CardsOf(("EnemyLevel7", 1));
        Play("click " + Collection + "Card7", "wait 1");
        GameObject unit = Host.Commands.Find("EnemyPreview/Unit7");
        var skeleton = unit.GetComponent<Spine.Unity.SkeletonAnimation>();

        // Attack without looping leaves a non-looping entry on track 0; PlayNone then leaves no
        // animation name.
        unit.GetComponent<AnimationController>().PlayAnimationWithName("Attack", false);
        Assert.False(skeleton.state.GetCurrent(0).Loop);
        unit.GetComponent<AnimationController>().PlayNone();
        Assert.Null(skeleton.AnimationName);
    }

    [Fact]
    public void UpgradeSpendsCoinsAndCardsAndIsReadBack()
    {
        // Bomber (8) is the seventh card owned.
        CardsOf(("EnemyLevel8", 2), ("EnemyCard8", 9));

        // Going from level 2 to 3 spends 150 coins and the 4 copies needed, so 9 copies leave 5 of
        // the 10 needed at level 3.
        string after = Play("click " + Collection + "Card7", "wait 0.5", "click Canvas/CardView/View/Bottom/Upgrade", "wait 1", "show Canvas/CardView");
        Assert.DoesNotContain("!", after);
        Assert.Contains("Panel/Level: 3", after);
        Assert.Contains("Panel/Copies: 5/10", after);
        Assert.Contains("Type/Value: TxtCardTypeDamage", after);
        Assert.Equal(500 - 150, PlayerPrefs.GetInt("coins"));
        Assert.Equal(3, PlayerPrefs.GetInt("EnemyLevel8"));
        // Shown again in upgrade mode, the level still slides from 3 while the count shows 4.
        ViewCardController view = GuiMenuController.Instance.ViewCardController;
        // Passes 4 as the level and true as the last argument; this call leaves the saved
        // EnemyCard8 at 5.
        view.SetUpView(8, 4, 200, 200, "Damage", 1f, 1f, 0, 10, "Bomber", true);
        Assert.Equal("3", view.LevelText.text);
        Assert.Equal("4/12", view.InfoMaxLevel.text);
        Assert.Equal(5, PlayerPrefs.GetInt("EnemyCard8"));
        Assert.DoesNotContain("!", Play("click Canvas/CardView/View/Close", "wait 0.5"));
        Assert.Contains("Card7/Level: 3", Play("show " + Collection + "Card7"));

        // After Restart, UserData must hold the same level, copies and 350 coins.
        Restart();
        Assert.Equal(3, Gamemanager.Instance.UserData.EnemyUserData[8].EnemyLevel);
        Assert.Equal(5, Gamemanager.Instance.UserData.EnemyUserData[8].EnemyCard);
        Assert.Equal(350, Gamemanager.Instance.UserData.Coin);
    }

    [Fact]
    public void UpgradeWithTooFewCoinsLeadsToTheShopAndChangesNothing()
    {
        GuiMenuController menu = CardsOf(("EnemyLevel8", 2), ("EnemyCard8", 9), ("coins", 100));

        // With 100 coins the 150 cost can't be paid: a popup points to the shop and nothing is
        // spent or raised.
        string popup = Play("click " + Collection + "Card7", "wait 0.5", "click Canvas/CardView/View/Bottom/Upgrade", "wait 0.5", "show Canvas/Popup");
        Assert.Contains("OkPopup/Title: TxtCardUpgradeCoinTitleVisitShop", popup);
        Assert.Equal(100, PlayerPrefs.GetInt("coins"));
        Assert.Equal(2, PlayerPrefs.GetInt("EnemyLevel8"));
        Assert.Equal(9, PlayerPrefs.GetInt("EnemyCard8"));
        Assert.Contains("Panel/Level: 2", Play("show Canvas/CardView"));

        // Ok on that popup opens the shop with the card-coin item showing.
        Assert.DoesNotContain("!", Play("click Canvas/Popup/OkPopup/Ok", "wait 0.5"));
        Assert.True(menu.Shop.gameObject.activeSelf);
        Assert.True(menu.Shop.ItemCardCoin.activeSelf);
    }

    [Fact]
    public void TheShopsFreeCoinsShowInTheHeaderAtOnceAndPayForAnUpgrade()
    {
        // Bomber (8) at level 3 costs 400: the 300 coins and the shop's free 100.
        MenuAfter(("EnemyLevel8", 3), ("EnemyCard8", 10), ("coins", 300));
        // Both coin labels must read 400 as soon as the free coins are claimed.
        string claimed = Play("click Canvas/BottomBar/Shop", "wait 0.2", "click Canvas/Shop/Tabs/Cards", "click Canvas/Shop/CardPage/Content/Items/FreeCoins",
            "click Canvas/Shop/ConfirmFree/Claim", "wait 1", "show Canvas/Header/Coin", "show Canvas/Shop/Coin");
        Assert.Contains("Header/Coin/Amount: 400", claimed);
        Assert.Contains("Shop/Coin/Amount: 400", claimed);

        // The level 3 to 4 upgrade then spends all 400, leaving 0 in the header and in
        // PlayerPrefs.
        string after = Play("click Canvas/Popup/OkPopup/Ok", "click Canvas/BottomBar/Cards", "wait 0.5", "click " + Collection + "Card7", "wait 0.5",
            "click Canvas/CardView/View/Bottom/Upgrade", "wait 1", "show Canvas/CardView", "show Canvas/Header/Coin");
        Assert.Contains("Panel/Level: 4", after);
        Assert.Contains("Header/Coin/Amount: 0", after);
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void UpgradeIsLockedWithTooFewCardsAndAtTheLastLevel()
    {
        GuiMenuController menu = CardsOf(("EnemyLevel8", 2), ("EnemyCard8", 3), ("EnemyLevel7", 12), ("EnemyCard7", 40));
        // The button is fetched once from the menu's ViewCardController and checked after both
        // card views.
        var upgrade = menu.ViewCardController.Upgrade_Button.GetComponent<UnityEngine.UI.Button>();

        // The Bomber at level 2 has 3 of the 4 copies needed, so the button is not interactable
        // and the click changes neither level nor coins.
        Play("click " + Collection + "Card8", "wait 0.5", "click Canvas/CardView/View/Bottom/Upgrade", "wait 0.5");
        Assert.False(upgrade.interactable);
        Assert.Equal(2, PlayerPrefs.GetInt("EnemyLevel8"));
        Assert.Equal(500, PlayerPrefs.GetInt("coins"));

        // Here Card7 is the Ninja at level 12, the last level, so the view shows the max text and
        // no coin cost.
        string max = Play("click Canvas/CardView/View/Close", "wait 0.5", "click " + Collection + "Card7", "wait 0.5", "show Canvas/CardView");
        Assert.Contains("Panel/MaxLevel: 12/12", max);
        Assert.Contains("Upgrade/MaxLevel: Max level", max);
        Assert.DoesNotContain("Cost/Coins", max);
        Assert.False(upgrade.interactable);
    }

    [Fact]
    public void SpellAndNotFoundCardsShowTheirOwnViews()
    {
        GuiMenuController menu = CardsOf(("EnemyLevel26", 1), ("EnemyCard26", 0), ("EnemyLevel27", 1), ("EnemyCard27", 10));

        // Here Card7 is card 26, a spell: it has area, duration and healing rows and no damage
        // row.
        string spell = Play("click " + Collection + "Card7", "wait 0.5", "show Canvas/CardView/View/Panel/Properties");
        Assert.Contains("AreaAttack/Value: 6", spell);
        Assert.Contains("Duration/Value: 3", spell);
        Assert.Contains("HealingPerSecond/Value: 5", spell);
        Assert.DoesNotContain("Damage/Value", spell);
        // Card 27, ready to upgrade, shows each next-level bonus on its own row.
        string boost = Play("click Canvas/CardView/View/Close", "wait 0.5", "click " + Collection + "Card8", "wait 0.5", "show Canvas/CardView/View/Panel/Properties");
        Assert.Contains("Boost/Value: 20", boost);
        Assert.Contains("Boost/Bonus: +", boost);

        // This is the first not-found card; since 7 isn't owned here it is the Ninja, shown
        // without the upgrade button.
        string locked = Play("click Canvas/CardView/View/Close", "wait 0.5", "click Canvas/Cards/NotFound/Content/Card1", "wait 0.5", "show Canvas/CardView");
        Assert.Contains("Panel/Name: Ninja", locked);
        Assert.False(menu.ViewCardController.Upgrade_Button.activeSelf);
        Assert.DoesNotContain("!", Play("click Canvas/CardView/View/Close", "wait 0.5"));
        Assert.True(menu.Card.gameObject.activeSelf);
    }

    [Fact]
    public void CardDraggedOntoASlotOfTheChosenDeckIsSavedAndReadBack()
    {
        // Level 21 shows the third deck selector.
        GuiMenuController menu = CardsOf(("level", 21), ("EnemyLevel7", 1), ("EnemyCardStatus7", 1));
        Assert.True(Host.Commands.Find("Canvas/Cards/BattleDeck/SelectDeck3").activeSelf);

        // Deck 3's first slot sits 110 pixels left of the screen's centre.
        Assert.DoesNotContain("!", Play("click Canvas/Cards/BattleDeck/SelectDeck3", "drag " + Collection + "Card7 850 540"));
        // The chosen deck is saved zero-based. Slots are saved as battleDeck followed by the deck
        // index and a one-based slot, so battleDeck21 is deck 3's first slot, now 7, while deck
        // 1's first slot keeps 1.
        Assert.Equal(2, PlayerPrefs.GetInt("battleDeck"));
        Assert.Equal(7, PlayerPrefs.GetInt("battleDeck21"));
        Assert.Equal(1, PlayerPrefs.GetInt("battleDeck01"));
        Assert.Equal(7, At<EnemyCardInfomation>("Canvas/Cards/BattleDeck/Decks/Deck3/Slot1/Card").EnemyId);
        // After the drop the dragged copy is hidden, and dimming follows deck 3, which now holds 7
        // and not 1.
        Assert.False(menu.CardButtonMove.activeSelf);
        Assert.True(At<CardButtonController>(Collection + "Card7").BlackBG.gameObject.activeSelf);
        Assert.False(At<CardButtonController>(Collection + "Card1").BlackBG.gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("EnemyCardStatus7"));

        // Back on Deck 1 the markers are its own: its Knight can't go in again (slot 4), the Ninja can (slot 2).
        Assert.DoesNotContain("!", Play("click Canvas/Cards/BattleDeck/SelectDeck1"));
        Assert.False(At<CardButtonController>(Collection + "Card7").BlackBG.gameObject.activeSelf);
        Assert.True(At<CardButtonController>(Collection + "Card1").BlackBG.gameObject.activeSelf);
        Assert.DoesNotContain("!", Play("drag " + Collection + "Card1 850 400", "drag " + Collection + "Card7 960 540"));

        // The last chosen deck, index 0, is read back. Card 1 stays in deck 1's first slot and
        // nothing moved into slot 4.
        Restart();
        Assert.Equal(0, Gamemanager.Instance.UserData.CurrentBattleDeck);
        Assert.Equal(new[] { 7, 2, 3, 4, 5, 6 }, Gamemanager.Instance.UserData.BattleDeck[2]);
        Assert.Equal(new[] { 1, 7, 3, 4, 5, 6 }, Gamemanager.Instance.UserData.BattleDeck[0]);
    }

    [Fact]
    public void DropsAwayFromASlotOrOfADeckCardChangeNothing()
    {
        GuiMenuController menu = CardsOf(("EnemyLevel7", 1));

        // A drop far from any slot, and a drop of Card1 (already in deck 1) onto slot 1, both
        // leave the deck and its saved first slot unchanged.
        Play("drag " + Collection + "Card7 1500 100", "drag " + Collection + "Card1 850 540");
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Gamemanager.Instance.UserData.BattleDeck[0]);
        Assert.Equal(1, PlayerPrefs.GetInt("battleDeck01"));
        Assert.False(menu.CardButtonMove.activeSelf);
        Assert.False(At<CardButtonController>(Collection + "Card7").BlackBG.gameObject.activeSelf);
    }

    [Fact]
    public void DecksUnlockWithThePlayerLevel()
    {
        // Level 21 opens the third (CardDraggedOntoASlotOfTheChosenDeckIsSavedAndReadBack).
        foreach ((int level, bool second) in new[] { (1, false), (11, true) })
        {
            // Reset between runs so each level builds its menu from a fresh engine loop.
            EngineLoop.Reset();
            CardsOf(("level", level));
            Assert.True(Host.Commands.Find("Canvas/Cards/BattleDeck/SelectDeck1").activeSelf);
            // Level 1 shows only deck 1 and level 11 adds deck 2; deck 3 stays hidden at both.
            Assert.Equal(second, Host.Commands.Find("Canvas/Cards/BattleDeck/SelectDeck2").activeSelf);
            Assert.False(Host.Commands.Find("Canvas/Cards/BattleDeck/SelectDeck3").activeSelf);
        }
    }
}
