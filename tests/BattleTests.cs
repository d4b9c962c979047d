/*
 * Drives the battle the way a player would, through the host's text commands (click, drag, wait,
 * show), and checks both the returned transcript and the live objects. Battle seeds the battle
 * deck and walks the menu into "Gameplay". Card, Units and Data then read the card row under
 * GuiLevelController.Instance and the per-side position tables of Gamemanager.Instance, so they
 * only work once Battle has loaded that scene. Several tests finish by reading PlayerPrefs to
 * check what the battle saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle, played as a player types it: from the map through the preparation screen into
/// "Gameplay" (level 1: the player's deck holds cards 1-6, the enemy plays 39, 1, 3) and back.
/// Screen points are pixels of 1920 x 1080; with the camera at 0, x 300 is the field's x -6.1.
/// </summary>
public class BattleTests : GameTest
{
    /// <summary>
    /// Writes each given id into slots 0, 1, 2, … of the current battle deck; slots past
    /// deck.Length keep what StartInMenu left. A card the user does not own yet is added first with
    /// 0. This must happen before the level is opened so that the preparation screen and the battle
    /// read the new deck. Called with no ids, it plays the default deck.
    /// </summary>
    private static Gamemanager Battle(params int[] deck)
    {
        StartInMenu();
        Gamemanager gm = Gamemanager.Instance;
        for (int i = 0; i < deck.Length; i++)
        {
            // IsNewcard is true for a card missing from the collection, so the deck never refers
            // to a card the user lacks; a card already owned is left as it is.
            if (gm.UserData.IsNewcard(deck[i])) gm.UserData.AddNewCard(deck[i], 0);
            gm.UserData.BattleDeck[gm.UserData.CurrentBattleDeck][i] = deck[i];
        }
        Play("click Canvas/WorldMap/Content/Island1", "wait 0.2", "click Canvas/RegionMap/Content/Region1/Levels/Level1", "wait 0.5");
        // The "-- scene Gameplay" line in the transcript shows that the scene switch happened
        // within the 1 s wait after Fight.
        Assert.Contains("-- scene Gameplay", Play("click Canvas/Preparation/Bottom/Fight", "wait 1"));
        return gm;
    }

    /// <summary>
    /// Index i follows the names the drag commands use: Card(5) is the button dragged as
    /// Canvas/MainGamePlay/Cards/Card5.
    /// </summary>
    private static EnemySixModeButtonClickController Card(int i)
    {
        return GuiLevelController.Instance.GetComponentInChildren<EnemySixModeButtonController>()._enemySixModeButtonClickControllerArray[i];
    }

    /// <summary>
    /// Joins every lane's list for one side and drops the tower. The `u &amp;&amp;` test uses
    /// Unity's object-to-bool conversion, so units already destroyed are skipped too. A fresh
    /// battle therefore gives an empty array for the player.
    /// </summary>
    private static Transform[] Units(CharacterData.KindOfEnemy side)
    {
        var positions = side == CharacterData.KindOfEnemy.Player ? Gamemanager.Instance.PlayerDataPosition : Gamemanager.Instance.EnemyDataPosition;
        return positions.Values.SelectMany(u => u).Where(u => u && u.tag != StaticDatagame.TowerTag).ToArray();
    }

    private static CharacterData Data(Transform unit)
    {
        return unit.GetComponent<Character>().Data;
    }

    [Fact]
    public void ALevelShowsItsEnemyPlanAndXGoesBackToTheRegionMap()
    {
        // Level 1's preparation screen shows the enemy plan's energy costs, and the player starts
        // with 8 energy before the battle.
        GuiMenuController menu = StartInMenu();
        string preparation = Play("click Canvas/WorldMap/Content/Island1", "wait 0.2", "click Canvas/RegionMap/Content/Region1/Levels/Level1", "wait 0.5", "show Canvas/Preparation/Top");
        // The plan of level 1: cards 39, 1 and 3, costing 2, 3 and 2.
        Assert.Contains("Enemies/Slot1/Card/Energy: 2", preparation);
        Assert.Contains("Enemies/Slot2/Card/Energy: 3", preparation);
        Assert.Contains("Enemies/Slot3/Card/Energy: 2", preparation);
        Assert.Equal(8, Gamemanager.Instance.EnergyPlayer.CurrentEnergy);

        // Close hides the preparation panel and leaves the region map showing, without changing
        // scene.
        Play("click Canvas/Preparation/Close", "wait 0.2");
        Assert.False(menu.PreparationPlaySceneController.gameObject.activeSelf);
        Assert.True(menu.RegionControllers.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AnEmptyDeckSlotShowsItsCardOnceTheSlotHoldsOne()
    {
        GuiMenuController menu = StartInMenu();
        // A 0 in slot 5 leaves that deck slot empty, and its card button stays inactive.
        Gamemanager.Instance.UserData.BattleDeck[0][5] = 0;
        Play("click Canvas/WorldMap/Content/Island1", "wait 0.2", "click Canvas/RegionMap/Content/Region1/Levels/Level1", "wait 0.5");
        GameObject slot = menu.PreparationPlaySceneController._battleDeckControllerArray[0].CardControllerArray[0]._cardButtonControllerArray[5].gameObject;
        Assert.False(slot.activeSelf);

        Gamemanager.Instance.UserData.BattleDeck[0][5] = 6;
        // Reopening the level rebuilds the preparation screen, so the button shows once the slot
        // holds card 6.
        Play("click Canvas/Preparation/Close", "wait 0.2", "click Canvas/RegionMap/Content/Region1/Levels/Level1", "wait 0.5");
        Assert.True(slot.activeSelf);
    }

    [Fact]
    public void TheBattleStartsWithTheLevelsTowersAndTheEnemyPlaysItsPlan()
    {
        Gamemanager gm = Battle();
        string top = Play("show Canvas/Top");
        Assert.Contains("PlayerUI/Health: 1000", top);
        Assert.Contains("EnemyUI/Level: LEVEL 1", top);
        Assert.StartsWith("Map1_", GuiLevelController.Instance.BackGround.sprite.name);

        // Battle has already waited 1 s, so 1.5 s more puts the clock past the 2 s mark of the
        // plan's first card.
        Play("wait 1.5");
        // The plan's first card, 2 s in, comes out of the enemy's start point.
        Transform first = Units(CharacterData.KindOfEnemy.Enemy).Single();
        Assert.Equal(39, Data(first).IdEnemy);
        Assert.Equal(CharacterData.KindOfEnemy.Enemy, Data(first).KindofEnemy);
        // Enemy units walk toward -x, so a unit that has left the start point lies to its left.
        Assert.True(first.position.x < gm.StartPointEnemy.x);
    }

    [Fact]
    public void ALaterLevelHasItsBackgroundGroupAndItsStrongerTower()
    {
        // StartGame, then the prefs, then Reset and StartInMenu: the menu is rebuilt after the
        // keys are set, so it reads them.
        StartGame();
        PlayerPrefs.SetInt(StaticDatagame.MaxLevelMap, 21);
        // Gives the keys CurrentLevel+0 to CurrentLevel+19 the value 1. A won level leaves the
        // same mark on its own key (see the won-battle test), and MaxLevelMap 21 lets Level21 be
        // chosen.
        for (int i = 0; i < 20; i++) PlayerPrefs.SetInt(StaticDatagame.CurrentLevel + i, 1);
        EngineLoop.Reset();
        StartInMenu();
        Play("click Canvas/WorldMap/Content/Island2", "wait 0.2", "click Canvas/RegionMap/Content/Region2/Levels/Level21", "wait 0.5", "click Canvas/Preparation/Bottom/Fight", "wait 1");

        // Level 21 opens the second group of backgrounds and faces a tower of level 7.
        Assert.StartsWith("Map2_", GuiLevelController.Instance.BackGround.sprite.name);
        string top = Play("show Canvas/Top");
        Assert.Contains("EnemyUI/Level: LEVEL 7", top);
        Assert.Contains("EnemyUI/Health: 1900", top);
        // The tower's data and the top bar agree at 1900.
        Assert.Equal(1900, GameObject.Find("TowerEnemy").GetComponent<Character>().Data.CurrentHealth);
    }

    [Fact]
    public void EnergyRefillsAndTheCardsShowTheirReloadAndWhatIsAffordable()
    {
        Gamemanager gm = Battle();
        Play("wait 2");
        // From 8 energy, 3 s into the level it has reached 10 and stops there. No card icon is
        // darkened, since every card is affordable.
        Assert.Equal(10, gm.EnergyPlayer.CurrentEnergy);
        Assert.Contains("EnergyBar/Number: 10", Play("show Canvas/MainGamePlay/EnergyBar"));
        Assert.All(Enumerable.Range(0, 6), i => Assert.False(Card(i).EnemyIcon.gameObject.activeSelf));

        // Two cards are played back to back. The range allows one refill tick to land during the
        // drags.
        Play("drag Canvas/MainGamePlay/Cards/Card5 300 500", "drag Canvas/MainGamePlay/Cards/Card4 300 500", "wait 0.5");
        int energy = gm.EnergyPlayer.CurrentEnergy;
        Assert.InRange(energy, 1, 2);
        Assert.Contains("EnergyBar/Number: " + energy, Play("show Canvas/MainGamePlay/EnergyBar"));
        // The bar lights one point per energy, so the count of active points equals CurrentEnergy.
        Assert.Equal(energy, GuiLevelController.Instance.EnergyBarController.EnergyArray.Count(point => point.activeSelf));
        // Cards 5 and 4 reload; the others cost more than is left.
        Assert.All(Enumerable.Range(0, 6), i => Assert.True(Card(i).EnemyIcon.gameObject.activeSelf));
        // Card 5's reload overlay has shrunk part way: its y scale lies strictly between empty and
        // full.
        Assert.InRange(Card(5).GetCountdownTime()._rect.localScale.y, 0.01f, 0.99f);

        Play("wait 2");
        // By default one energy comes back per second, so 2 s adds 2.
        Assert.Equal(energy + 2, gm.EnergyPlayer.CurrentEnergy);
        // With those 2 energies card 2 is affordable again, while card 3 still costs more.
        Assert.False(Card(2).EnemyIcon.gameObject.activeSelf);
        Assert.True(Card(3).EnemyIcon.gameObject.activeSelf);
        Play("wait 8");
        Assert.Equal(10, gm.EnergyPlayer.CurrentEnergy);
        Assert.All(Enumerable.Range(0, 6), i => Assert.False(Card(i).EnemyIcon.gameObject.activeSelf));
    }

    [Fact]
    public void ACardReloadsForItsWholeReloadTimeAndThenPlaysItsReadyMarkOnce()
    {
        Battle();
        // The ready mark as a prefab carries it: a tween of the reload overlay under its id.
        CountDownTimeController countDown = Card(0).GetCountdownTime();
        // A tween on the overlay with the overlay's IdAnimation, moving it to local y 10, makes
        // the ready mark visible as a change of position.
        var mark = countDown.gameObject.AddComponent<DG.Tweening.DOTweenAnimation>();
        mark.animationType = DG.Tweening.Core.DOTweenAnimationType.LocalMove;
        mark.id = countDown.IdAnimation;
        mark.endValueV3 = new Vector3(0f, 10f, 0f);
        mark.duration = 0.5f;
        // autoKill off keeps the tween object after it has played.
        mark.autoKill = false;

        // The barbarian reloads for 3 s: 2 s in, a third of the overlay is left.
        Play("drag Canvas/MainGamePlay/Cards/Card0 300 500", "wait 2");
        Assert.True(Card(0).EnemyIcon.gameObject.activeSelf);
        // Compared to one decimal place: with 2 s of the 3 s gone, the scale is close to 1/3.
        Assert.Equal(1f / 3f, countDown._rect.localScale.y, 1);
        Play("wait 2");
        Assert.False(Card(0).EnemyIcon.gameObject.activeSelf);
        // A local y of 10 shows that the tween with the overlay's id played when the reload ended.
        Assert.Equal(10f, countDown.transform.localPosition.y, 1);
    }

    [Fact]
    public void TheEnergyBarMovesOneSlotPerEnergyWhateverTheTimeToChargeOne()
    {
        StartInMenu();
        Play("click Canvas/WorldMap/Content/Island1", "wait 0.2", "click Canvas/RegionMap/Content/Region1/Levels/Level1", "wait 0.5");
        // Set before Fight, so the battle charges one energy every 2 s: 8 reaches 10 after 4 s,
        // inside the 6 s wait.
        Gamemanager.Instance.EnergyPlayer.TimeChargeOneEnergy = 2f;
        Play("click Canvas/Preparation/Bottom/Fight", "wait 6");
        Assert.Equal(10, Gamemanager.Instance.EnergyPlayer.CurrentEnergy);
        Transform bar = GuiLevelController.Instance.EnergyBarController.transform;
        float full = bar.localPosition.x;

        // Three energies spent move it back three slots of 50; their 6 s of refill bring it back.
        Play("drag Canvas/MainGamePlay/Cards/Card0 300 500");
        // Card 0 costs three energies, and three slots of 50 move the bar 150 back. Plus or minus
        // 2 allows for a partial tick.
        Assert.InRange(bar.localPosition.x, full - 152f, full - 148f);
        // Three energies at 2 s each take 6 s; the extra 0.5 s leaves a margin.
        Play("wait 6.5");
        Assert.Equal(10, Gamemanager.Instance.EnergyPlayer.CurrentEnergy);
        Assert.InRange(bar.localPosition.x, full - 2f, full + 2f);
    }

    [Fact]
    public void ACardDraggedOntoTheFieldPlaysItsUnitThere()
    {
        Gamemanager gm = Battle();
        int energy = gm.EnergyPlayer.CurrentEnergy;
        // As in the other tests, a "!" in the transcript counts as a failure.
        Assert.DoesNotContain("!", Play("drag Canvas/MainGamePlay/Cards/Card1 300 500"));

        Transform archer = Units(CharacterData.KindOfEnemy.Player).Single();
        Assert.Equal(2, Data(archer).IdEnemy);
        Assert.Equal(-6.1f, archer.position.x, 1);
        // The unit is put on the start point's y, not at the screen's y of 500.
        Assert.Equal(gm.StartPointPlayer.y, archer.position.y);
        // Card 1 costs 2 or 3 net of the energy that refilled during the drag.
        Assert.InRange(gm.EnergyPlayer.CurrentEnergy, energy - 3, energy - 2);
        Assert.True(Card(1).EnemyIcon.gameObject.activeSelf);
        Assert.False(GuiLevelController.Instance.CardToMove.gameObject.activeSelf);
        Play("wait 1");
        // Player units walk toward +x, so after 1 s the archer is past its drop point.
        Assert.True(archer.position.x > -6f);

        // It shoots down the enemy's first balloon with its arrows.
        Transform balloon = Units(CharacterData.KindOfEnemy.Enemy).Single();
        Play("wait 7");
        Assert.False(balloon);
    }

    [Fact]
    public void ACardDoesNothingOffTheFieldWhileReloadingOrBeyondTheEnergy()
    {
        Gamemanager gm = Battle();
        // Off the player's half, and on the card row.
        Play("drag Canvas/MainGamePlay/Cards/Card0 1500 500", "drag Canvas/MainGamePlay/Cards/Card0 300 100");
        Assert.Empty(Units(CharacterData.KindOfEnemy.Player));
        Assert.True(gm.EnergyPlayer.CurrentEnergy >= 8);

        // The second drag comes while card 0 is reloading, so only one unit appears.
        Play("drag Canvas/MainGamePlay/Cards/Card0 300 500", "drag Canvas/MainGamePlay/Cards/Card0 300 500");
        Assert.Single(Units(CharacterData.KindOfEnemy.Player));

        // Card 1 is played; card 5 then costs more than is left and plays nothing.
        Play("drag Canvas/MainGamePlay/Cards/Card1 300 500", "drag Canvas/MainGamePlay/Cards/Card5 300 500");
        Assert.Equal(2, Units(CharacterData.KindOfEnemy.Player).Length);
        Assert.True(gm.EnergyPlayer.CurrentEnergy < 5);
    }

    [Fact]
    public void TheFourSlotRowHandsThePlayedSlotTheNextCardAndDrawsANewOne()
    {
        Gamemanager gm = Battle();
        // A row of four slots and the next card (the last child), as a scene would hold it.
        GameObject row = new GameObject("Row", typeof(RectTransform), typeof(EnemyButtonController));
        row.transform.SetParent(GuiLevelController.Instance.MainGamePlay.transform, false);
        row.SetActive(false);
        // Five children: four slots, and the last child is the next card.
        for (int i = 0; i < 5; i++)
        {
            GameObject slot = new GameObject("Slot" + i, typeof(RectTransform));
            slot.transform.SetParent(row.transform, false);
            var countDown = Part<CountDownTimeController>(slot, "CountDown");
            countDown._rect = countDown.GetComponent<RectTransform>();
            countDown.Anim = countDown.gameObject.AddComponent<DG.Tweening.DOTweenAnimation>();
            var button = slot.AddComponent<EnemyButtonClickController>();
            button._countDownTimeController = countDown;
            button.IdButton = i;
            button.EnergyToSpawnText = Part<TMPro.TextMeshProUGUI>(slot, "Energy");
            button.Level = Part<TMPro.TextMeshProUGUI>(slot, "Level");
            button.EnemyIcon = Part<UnityEngine.UI.Image>(slot, "Icon");
            // The icon carries a "Shade" child of its own.
            Part<RectTransform>(button.EnemyIcon.gameObject, "Shade");
            button.EnemyIconColor = Part<UnityEngine.UI.Image>(slot, "IconColor");
            button.Boder = Part<UnityEngine.UI.Image>(slot, "Boder");
            // The row is built inactive and switched on only after every part is in place, so the
            // controllers' start-up code sees complete slots.
            slot.AddComponent<BattleTouchController>();
        }
        row.SetActive(true);
        Assert.DoesNotContain("!", Play("wait 0.1"));
        var slots = row.GetComponentsInChildren<EnemyButtonClickController>();
        // The five children take the deck's first five ids in order.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, slots.Select(b => b.IdEnemy));

        Play("drag Canvas/MainGamePlay/Row/Slot0 300 500");
        Assert.Equal(1, Data(Units(CharacterData.KindOfEnemy.Player).Single()).IdEnemy);
        // Playing slot 0: slot 0 takes the next card's id 5, and the next card draws 6 from the
        // deck.
        Assert.Equal(new[] { 5, 2, 3, 4, 6 }, slots.Select(b => b.IdEnemy));
        Assert.InRange(gm.EnergyPlayer.CurrentEnergy, 5, 6);
    }

    private static T Part<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        // GetComponent comes first, so asking for RectTransform returns the one each Part object
        // is built with instead of adding a second.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    [Fact]
    public void ASpellCardCastsItsSpellWhereItIsDroppedAndEachDoesItsEffect()
    {
        // Wind, meteor, freeze, healing, sunflower and a barbarian.
        Gamemanager gm = Battle(11, 17, 25, 26, 27, 1);
        Play("drag Canvas/MainGamePlay/Cards/Card5 300 500", "wait 0.1");
        Transform mine = Units(CharacterData.KindOfEnemy.Player).Single();
        // Taking 50 health away leaves the healing room to show.
        Data(mine).CurrentHealth -= 50;
        float health = Data(mine).CurrentHealth;
        // Refilled to 10 so that both healing and sunflower are affordable straight away.
        gm.EnergyPlayer.CurrentEnergy = 10;
        // Both spells are dropped on the barbarian's own screen x.
        int screenX = (int)Camera.main.WorldToScreenPoint(mine.position).x;
        Assert.DoesNotContain("!", Play("wait 0.1", "drag Canvas/MainGamePlay/Cards/Card3 " + screenX + " 500", "drag Canvas/MainGamePlay/Cards/Card4 " + screenX + " 500", "wait 1.5"));
        Assert.True(Data(mine).CurrentHealth > health);
        // After healing and sunflower, the unit's health is above its lowered value and it carries
        // POWERFUL.
        Assert.True(gm.CheckStatus(EnemyStates.CharacterStatus.POWERFUL, mine.GetComponent<Character>()));

        // A touched spell card puts the others out of play until it is let go; let go off the field it does nothing.
        Play("wait 3");
        int energy = gm.EnergyPlayer.CurrentEnergy;
        // OnMouseDown is sent straight to the freeze card's touch controller, as a touch would
        // send it, without the drag command.
        EngineLoop.Send(Card(2).GetComponent<BattleTouchController>(), "OnMouseDown");
        Assert.True(GuiLevelController.Instance.SpellArea.gameObject.activeSelf);
        // While the spell card is held, the other cards' icons show them as out of play.
        Assert.True(Card(0).EnemyIcon.gameObject.activeSelf);
        // The pointer is released at y 100, over the card row and off the field, so the spell is
        // not cast.
        Input.SetPointer(new Vector3(960f, 100f, 0f), false);
        EngineLoop.Send(Card(2).GetComponent<BattleTouchController>(), "OnMouseUp");
        Play("wait 0.1");
        Assert.False(GuiLevelController.Instance.SpellArea.gameObject.activeSelf);
        Assert.False(Card(0).EnemyIcon.gameObject.activeSelf);
        // A spell that is not cast spends nothing; energy can only have grown.
        Assert.True(gm.EnergyPlayer.CurrentEnergy >= energy);

        // The freeze, then the meteor, on the enemy's barbarian (near the enemy's tower).
        Transform barbarian = Units(CharacterData.KindOfEnemy.Enemy).Single(u => Data(u).IdEnemy == 1);
        screenX = (int)Camera.main.WorldToScreenPoint(barbarian.position).x;
        Assert.DoesNotContain("!", Play("drag Canvas/MainGamePlay/Cards/Card2 " + screenX + " 500", "wait 0.6"));
        // Freeze is dropped on the enemy barbarian, and 0.6 s later its state is Frozen.
        Assert.Equal(EnemyStates.CharacterConditions.Frozen, Data(barbarian).State.CurrentState);
        // Energy is refilled again so that the meteor is affordable.
        gm.EnergyPlayer.CurrentEnergy = 10;
        health = Data(barbarian).CurrentHealth;
        CharacterData tower = GameObject.Find("TowerEnemy").GetComponent<Character>().Data;
        float towerHealth = tower.CurrentHealth;
        Assert.DoesNotContain("!", Play("wait 0.1", "drag Canvas/MainGamePlay/Cards/Card1 " + screenX + " 500", "wait 1.2"));
        // One strike of 300, and none on the tower.
        Assert.Equal(health - 300, Data(barbarian).CurrentHealth);
        Assert.Equal(towerHealth, tower.CurrentHealth);

        // The wind blows what it meets toward the enemy's tower.
        Transform balloon = Units(CharacterData.KindOfEnemy.Enemy).Single(u => Data(u).IdEnemy == 39);
        float x = balloon.position.x;
        // The wind is dropped 2 units on the player's side of the balloon and pushes it toward +x.
        screenX = (int)Camera.main.WorldToScreenPoint(new Vector3(x - 2f, 0f, 0f)).x;
        Assert.DoesNotContain("!", Play("drag Canvas/MainGamePlay/Cards/Card0 " + screenX + " 500", "wait 3"));
        Assert.True(balloon.position.x > x, x + " -> " + balloon.position.x);
    }

    [Fact]
    public void UnitsFightOnTheirCooldownAndFallAndTheTowerBarFollows()
    {
        Battle();
        // Barbarian against barbarian, 8 s in: blow for blow on their cooldown, until one falls.
        Play("drag Canvas/MainGamePlay/Cards/Card0 300 500");
        Transform mine = Units(CharacterData.KindOfEnemy.Player).Single();
        Play("wait 12");
        Transform foe = Units(CharacterData.KindOfEnemy.Enemy).Single(u => Data(u).IdEnemy == 1);
        // Takes 420 as a barbarian's full health and 60 per blow, so at least three blows must
        // have landed in 12 s.
        Assert.True(Data(foe).CurrentHealth <= 420 - 3 * 60, "hits landed: " + (420 - Data(foe).CurrentHealth));
        // The bar's fill is current health over 420, to three decimals.
        Assert.Equal(Data(foe).CurrentHealth / 420f, foe.GetComponent<HealthBar>().Bar.ForegroundBar.fillAmount, 3);
        Assert.True(Data(mine).CurrentHealth < 420);

        // Meanwhile the enemy's balloon has reached the player's tower.
        for (int i = 0; i < 10 && mine; i++) Play("wait 0.5");
        Assert.False(mine);
        CharacterData tower = GameObject.Find("TowerPlayer").GetComponent<Character>().Data;
        Assert.True(tower.CurrentHealth < 1000);
        Assert.Contains("PlayerUI/Health: " + tower.CurrentHealth, Play("show Canvas/Top"));
        // The health bar slides left by the lost share of 1000 times 200: at 900 health that is
        // -20.
        Assert.Equal(-(1000 - tower.CurrentHealth) / 1000f * 200f, GuiLevelController.Instance.HealthPlayerBG.localPosition.x, 2);
    }

    [Fact]
    public void PauseStopsTheBattleUntilResumedAndTheFieldPansAndShakes()
    {
        Gamemanager gm = Battle();
        // The card is played and the game is paused in the same run of commands, so nothing moves
        // in between.
        Play("drag Canvas/MainGamePlay/Cards/Card0 300 500", "click Canvas/Top/PauseButton");
        Transform mine = Units(CharacterData.KindOfEnemy.Player).Single();
        float x = mine.position.x;
        int energy = gm.EnergyPlayer.CurrentEnergy;
        Assert.Contains("PausePanel/Title: Paused", Play("wait 2", "show Canvas/PausePanel"));
        // Paused for 2 s, the unit has not moved and no energy has come back.
        Assert.Equal(x, mine.position.x);
        Assert.Equal(energy, gm.EnergyPlayer.CurrentEnergy);

        Play("click Canvas/PausePanel/ResumeButton", "wait 2");
        Assert.False(GuiLevelController.Instance.PausePanel.gameObject.activeSelf);
        Assert.True(mine.position.x > x);
        Assert.True(gm.EnergyPlayer.CurrentEnergy > energy);

        // The field follows the finger: a drag to the left shows more of the enemy's side, here
        // half a view (8.9) that stops at MaxX 4; 432 pixels (4) back to the right come back to the
        // middle, and a long drag to the right stops at MinX.
        Transform camera = Camera.main.transform;
        Play("drag Background 0 540");
        Assert.InRange(camera.position.x, 3.95f, 4f);
        Play("drag Background 960 540");
        Assert.InRange(camera.position.x, -0.05f, 0.05f);
        Play("drag Background 1900 540");
        Assert.InRange(camera.position.x, -4f, -3.95f);

        // A fallen tower shakes the camera, which then comes back.
        Vector3 at = camera.position;
        // 5000 damage is more than the tower holds, so it falls and starts the shake.
        GameObject.Find("TowerPlayer").GetComponent<Health>().Damage(5000, CharacterData.KindOfEnemy.Enemy);
        Play("wait 0.1");
        Assert.NotEqual(at, camera.position);
        Play("wait 0.5");
        // Half a second later the camera is back exactly at the panned position.
        Assert.Equal(at, camera.position);
    }

    [Fact]
    public void AWonBattleRevealsTheChestSavesTheProgressAndOpensTheMapOnTheNextLevel()
    {
        Gamemanager gm = Battle();
        // 1000 damage fells the level-1 enemy tower.
        GameObject.Find("TowerEnemy").GetComponent<Health>().Damage(1000, CharacterData.KindOfEnemy.Player);
        Assert.Contains("WinPanel/Title: Victory", Play("wait 3", "show Canvas/WinPanel"));
        // The card row and the top bar have gone off the screen: no card is played after the end.
        Assert.True(GuiLevelController.Instance.Top.transform.position.y > Screen.height);
        // After the end, the card row lies above the screen, so the drag is refused and no unit
        // appears.
        Assert.Contains("Card0 is off the screen", Play("drag Canvas/MainGamePlay/Cards/Card0 300 500"));
        Assert.Empty(Units(CharacterData.KindOfEnemy.Player));

        // Three cards, the coins and the experience, one per tap.
        string revealed = Play("click Canvas/WinPanel", "wait 1", "show Canvas/WinPanel");
        // One tap opens the chest; four taps on Next reveal three cards, the coins and the
        // experience.
        for (int i = 0; i < 4; i++) revealed += Play("click Canvas/WinPanel/Next", "wait 0.6", "show Canvas/WinPanel");
        Assert.DoesNotContain("!", revealed);
        InitialDataCreate.DataChestReward chest = GuiLevelController.Instance.WinPanel.GetComponent<RewardChest>().DataChest;
        Assert.Equal(3, chest.EnemyIds.Count);
        foreach (int id in chest.EnemyIds) Assert.Contains("ChestCard(Clone)/Name: " + gm.NameEnemydata[id].nameEnemy, revealed);
        Assert.Contains("Coins/Amount: 25", revealed);

        string summary = Play("wait 3", "show Canvas/WinPanel/Summary", "show Canvas/WinPanel/X2Coins");
        // The summary lists five rows: three cards, the coins and the experience.
        Assert.Equal(5, GuiLevelController.Instance.WinPanel.GetComponent<RewardChest>().contentTransform.childCount);
        Assert.Contains("CoinRow(Clone)/Amount: 25", summary);
        Assert.Contains("ExpRow(Clone)/Amount: 12", summary);
        Assert.Contains("X2Coins/Label: + 25", summary);
        Assert.Contains("Description: TxtVideoNotAvaiable", Play("click Canvas/WinPanel/X2Coins", "wait 0.5", "show Canvas/Popup"));

        // 525 is the 25 coins from the chest plus the 500 held before.
        Assert.Equal(525, PlayerPrefs.GetInt(StaticDatagame.Coin));
        Assert.Equal(12, PlayerPrefs.GetInt(StaticDatagame.UserCurrentExp));
        Assert.Equal(chest.NumberEnemies[0], PlayerPrefs.GetInt(StaticDatagame.Enemycard + chest.EnemyIds[0]));
        // Winning level 1 moves CurrentLevel and MaxLevelMap on to 2, and the key CurrentLevel+0
        // records the win with 1.
        Assert.Equal(2, PlayerPrefs.GetInt(StaticDatagame.CurrentLevel));
        Assert.Equal(2, PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap));
        Assert.Equal(1, PlayerPrefs.GetInt(StaticDatagame.CurrentLevel + 0));

        Assert.False(GuiLevelController.Instance.DefeatPanel.gameObject.activeSelf);
        Assert.Contains("-- scene Menu", Play("click Canvas/WinPanel/NextMenu", "wait 1"));
        Assert.True(GuiMenuController.Instance.RegionControllers.gameObject.activeInHierarchy);
        MapLevel next = Host.Commands.Find("Canvas/RegionMap/Content/Region1/Levels/Level2").GetComponent<MapLevel>();
        // Back in the menu, Level2 shows as a battle to play.
        Assert.Equal(MapLevel.StateMapCamplain.Battle, next.StateMap);
    }

    [Fact]
    public void ALevelUpShowsItsGemsAndAClearedLevelGivesNoCardsAgain()
    {
        Gamemanager gm = Battle();
        // StateMaps[0] = 1 marks level 1 as already cleared, so the chest offers no cards, only
        // coins.
        gm.StateMaps[0] = 1;
        // 95 plus the 12 experience of a win is enough for the level-up panel to show.
        gm.UserData.CurrentExp = 95;
        GameObject.Find("TowerEnemy").GetComponent<Health>().Damage(1000, CharacterData.KindOfEnemy.Player);
        string shown = Play("wait 3", "click Canvas/WinPanel", "wait 1", "show Canvas/WinPanel");
        shown += Play("click Canvas/WinPanel/Next", "wait 0.6", "show Canvas/WinPanel");
        Assert.DoesNotContain("ChestCard", shown);
        Assert.Contains("Coins/Amount: 25", shown);

        string levelUp = Play("wait 2", "show Canvas/LevelUp");
        Assert.Contains("HP +150", levelUp);
        Assert.Contains("+10", levelUp);
        Assert.Equal(2, PlayerPrefs.GetInt(StaticDatagame.UserLevel));
        // The gems saved after the level-up match the "+10" the panel shows.
        Assert.Equal(60, PlayerPrefs.GetInt(StaticDatagame.Gem));
        Assert.Contains("-- scene Menu", Play("click Canvas/LevelUp/Close", "wait 1"));
    }

    [Fact]
    public void ALostBattleShowsTheDefeatGrantsNothingAndGoesBackToTheMenu()
    {
        Battle();
        // Snapshot of every saved key except LastRefreshCardInShop, compared after returning to
        // the menu.
        var before = PlayerPrefs.All.Where(kv => kv.Key != "LastRefreshCardInShop").ToDictionary(kv => kv.Key, kv => kv.Value);
        GameObject.Find("TowerPlayer").GetComponent<Health>().Damage(1000, CharacterData.KindOfEnemy.Enemy);
        // A card dragged 0.02 s after the player's tower falls is not played either.
        Play("wait 0.02", "drag Canvas/MainGamePlay/Cards/Card0 300 500");
        Assert.Contains("DefeatPanel/Title: Defeat", Play("wait 2", "show Canvas/DefeatPanel"));
        Assert.Contains("Card0 is off the screen", Play("drag Canvas/MainGamePlay/Cards/Card0 300 500", "wait 2"));
        Assert.Empty(Units(CharacterData.KindOfEnemy.Player));
        Assert.False(GuiLevelController.Instance.WinPanel.gameObject.activeSelf);

        Assert.Contains("-- scene Menu", Play("click Canvas/DefeatPanel/HomeButton", "wait 1"));
        // Leaving through Home writes CallbackBackMenu, so that key is left out as well; every
        // other key is unchanged.
        Assert.Equal(before, PlayerPrefs.All.Where(kv => kv.Key != "LastRefreshCardInShop" && kv.Key != StaticDatagame.CallbackBackMenu).ToDictionary(kv => kv.Key, kv => kv.Value));
        // The lost level stays the current one.
        Assert.Equal(1, Gamemanager.Instance.UserData.CurrentLevel);
    }
}
