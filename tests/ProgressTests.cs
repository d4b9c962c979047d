/*
 * Checks the data a new save starts with and that gains made through UserData survive a restart.
 * Also checks that the loaded tables cover every card, spell and map level. With no tutorial pref
 * set, each start lands in GameplayTutorial.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void NewPlayerStartsWithTheInitialCardsCoinsAndDecksInTheTutorial()
    {
        Gamemanager game = StartGame();
        UserData user = game.UserData;

        Assert.Equal("GameplayTutorial", Scene);
        Assert.Equal(1, user.LevelUserInfomation);
        Assert.Equal(1, user.CurrentLevel);
        Assert.Equal(game.InitialData.Coin, user.Coin);
        Assert.Equal(game.InitialData.Gem, user.Gem);
        Assert.Equal(game.DataTowers[1].ExpUpgrade, user.ExpNeedUpgrade);
        // Owned card ids, sorted, must equal the initial card list, each card at level 1 and each
        // battle deck holding exactly that list. The not-found list holds none of them and
        // MaxEnemyCount minus their count ids.
        Assert.Equal(game.InitialData.Cards, user.EnemyUserData.Keys.OrderBy(id => id));
        Assert.All(user.EnemyUserData.Values, card => Assert.Equal(1, card.EnemyLevel));
        Assert.All(user.BattleDeck.Values, deck => Assert.Equal(game.InitialData.Cards, deck));
        Assert.DoesNotContain(user.CardNotBeFound, id => user.EnemyUserData.ContainsKey(id));
        Assert.Equal(StaticDatagame.MaxEnemyCount - game.InitialData.Cards.Count, user.CardNotBeFound.Count);
    }

    [Fact]
    public void CardsCoinsAndLevelsGainedAreReadBackOnTheNextStart()
    {
        Gamemanager game = StartGame();
        int newCard = game.UserData.CardNotBeFound.First();
        int coins = game.UserData.Coin;

        // After these calls the restarted game is expected to hold 250 more coins and 5 copies of
        // the new card at level 2. The user is expected at level 2 with the 5 spare experience
        // carried over.
        game.UserData.UpdateCoin(250);
        game.UserData.AddNewCard(newCard, 3);
        game.UserData.UpdateData(newCard, 2, 1);
        game.UserData.UpdateData(newCard, 4);
        game.UserData.UpdateExp(game.UserData.ExpNeedUpgrade + 5);

        game = Restart();
        UserData user = game.UserData;
        Assert.Equal(coins + 250, user.Coin);
        Assert.Equal(2, user.LevelUserInfomation);
        Assert.Equal(5, user.CurrentExp);
        Assert.Equal(game.DataTowers[2].ExpUpgrade, user.ExpNeedUpgrade);
        Assert.Equal(2, user.EnemyUserData[newCard].EnemyLevel);
        Assert.Equal(5, user.EnemyUserData[newCard].EnemyCard);
        // The card's level is also read into game.Level at index id minus 1, and the card is
        // listed under its type.
        Assert.Equal(2, game.Level[newCard - 1]);
        Assert.DoesNotContain(newCard, user.CardNotBeFound);
        Assert.Contains(newCard, user.EnemyUserDataInType[game.Enemydata[newCard].Type]);
    }

    [Fact]
    public void TablesCoverEveryCardSpellAndMapLevel()
    {
        Gamemanager game = StartGame();

        Assert.Equal(Enumerable.Range(1, StaticDatagame.MaxEnemyCount), game.Enemydata.Keys.OrderBy(id => id));
        // Each enemy id from 1 to MaxEnemyCount needs level data and a name, and each spell's
        // spell data has one entry per level.
        Assert.All(game.Enemydata.Keys, id => Assert.NotEmpty(game.DatalevelEnemy[id]));
        Assert.All(game.Enemydata.Keys, id => Assert.False(string.IsNullOrEmpty(game.NameEnemydata[id].nameEnemy)));
        Assert.All(StaticDatagame.SpellCardCollection, id => Assert.Equal(game.DatalevelEnemy[id].Count, game.DataSpellCard[id].Count));
        Assert.Equal(StaticDatagame.MaxMapCountInGame, game.InitialData.DataChestRewards.Count);
        // Each map level must load a non-empty gameplan whose enemy levels exist in the level
        // data, and a tower level present in DataTowers.
        Assert.All(Enumerable.Range(1, StaticDatagame.MaxMapCountInGame), level =>
        {
            game.LoadDataLevel(level);
            Assert.NotEmpty(game.Gameplan);
            Assert.All(game.Gameplan, plan => Assert.True(game.DatalevelEnemy[plan.IdEnemy].Count >= plan.LevelEnemy));
            Assert.True(game.DataTowers.ContainsKey(game.LevelTowerEnemyGameplan[level].GSLevelTower));
        });
    }
}
