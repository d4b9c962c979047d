/*
 * Holds the player's profile: level, exp, coin, gem, owned enemy cards, numbered battle decks,
 * unfound card ids, and owned enemy ids grouped by rarity string. The constructor copies the
 * passed containers, then builds the rarity index from EnemyUserData. Card changes update
 * EnemyUserData and, only for guests, mirror the values to PlayerPrefs under keys made of a prefix
 * plus the enemy id. Coin, gem and user level are written to PlayerPrefs for every player. Deck
 * reads and writes go through BattleDeck[CurrentBattleDeck].
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserData
{
    public int LevelUserInfomation;
    public int CurrentExp;
    public int ExpNeedUpgrade;
    public int CurrentLevel;
    public int Stamina;
    public int MaxLevelMap;
    public int Coin;
    public int Gem;
    public int CurrentBattleDeck;
    public int LastMapIndex;

    public Dictionary<int, EnemyUserData> EnemyUserData;
    public Dictionary<int, List<int>> BattleDeck;
    public List<int> CardNotBeFound;

    //đây là ứng với key là type, value là danh sách id của enemy userdata
    public Dictionary<string, List<int>> EnemyUserDataInType;
    public UserData(int userlevel, int currentExp, int expNeedUpgrade, int currentLevel, int maxLevelMap, int stamina, int coin, int gem, Dictionary<int, EnemyUserData> enemyUserData, int currentBattleDeck, int lastMapIndex, Dictionary<int, List<int>> battledeck, List<int> cardNotBeFound)
    {
        LevelUserInfomation = userlevel;
        CurrentExp = currentExp;
        ExpNeedUpgrade = expNeedUpgrade;
        CurrentLevel = currentLevel;
        Stamina = stamina;
        Coin = coin;
        Gem = gem;
        MaxLevelMap = maxLevelMap;
        CurrentBattleDeck = currentBattleDeck;
        LastMapIndex = lastMapIndex;
        // The copy constructors give this object its own outer containers, while the List values
        // inside BattleDeck are still the caller's lists.
        EnemyUserData = new Dictionary<int, EnemyUserData>(enemyUserData);
        BattleDeck = new Dictionary<int, List<int>>(battledeck);
        CardNotBeFound = new List<int>(cardNotBeFound);
        EnemyUserDataInType = new Dictionary<string, List<int>>();
        GetDataEnemyInType();

    }
    public void AddNewCard(int enemyId, int cardCount)
    {
        // Dictionary.Add throws if enemyId is already owned, so callers should check IsNewcard
        // first. The enemy's Type must be one of the four rarity keys.
        EnemyUserData.Add(enemyId, new EnemyUserData(enemyId,1, cardCount, Gamemanager.Instance.Enemydata[enemyId].Type, Gamemanager.Instance.Enemydata[enemyId].TypeHero));
        EnemyUserDataInType[Gamemanager.Instance.Enemydata[enemyId].Type].Add(enemyId);
        ReMoveCardFromCardNotBeFound(enemyId);
        // Gamemanager's Level array is indexed by enemyId - 1.
        Gamemanager.Instance.Level[enemyId - 1] = 1;
        if (StaticDatagame.IsGuest == true)
        {
            PlayerPrefs.SetInt(StaticDatagame.EnemyLevel + enemyId, 1);
            PlayerPrefs.SetInt(StaticDatagame.Enemycard + enemyId, cardCount);
            PlayerPrefs.SetInt(StaticDatagame.EnemyCardStatus + enemyId, 1);
        }
    }
    public void UpdateData(int enemyId, int enemyLevel, int enemyCard)
    {
        EnemyUserData[enemyId].SetupData(enemyLevel, enemyCard);
        if (StaticDatagame.IsGuest == true)
        {
            PlayerPrefs.SetInt(StaticDatagame.EnemyLevel + enemyId, enemyLevel);
            PlayerPrefs.SetInt(StaticDatagame.Enemycard + enemyId, enemyCard);
        }
    }
    public void UpdateData(int enemyId, int enemyCard)
    {
        EnemyUserData[enemyId].SetupData( enemyCard);
        if (StaticDatagame.IsGuest == true)
        {
            // The card count is added to the stored PlayerPrefs value, which reads as 0 when the
            // key does not exist yet.
            int currentCardCollect = PlayerPrefs.GetInt(StaticDatagame.Enemycard + enemyId) + enemyCard;
            PlayerPrefs.SetInt(StaticDatagame.Enemycard + enemyId, currentCardCollect);
        }

    }

    public void ReMoveCardFromCardNotBeFound(int enemyId)
    {
        // List.Remove deletes only the first match and does nothing if the id is absent.
        CardNotBeFound.Remove(enemyId);
    }

    public bool IsInBattleDeck(int enemyID)
    {
        // Indexing throws KeyNotFoundException if CurrentBattleDeck is not a key of BattleDeck.
        if(BattleDeck[CurrentBattleDeck].Contains(enemyID))
        {
            return true;
        }
       return false;
    }

    public void UpdateCardBattleDeck(int index, int newEnemyId)
    {
        BattleDeck[CurrentBattleDeck][index] = newEnemyId;
    }
   
    public int GetEnemyId(int index)
    {
        return BattleDeck[CurrentBattleDeck][index];
    }
    public int GetEnemyId(int currentBattleDeck, int index)
    {
        return BattleDeck[currentBattleDeck][index];
    }

    protected void GetDataEnemyInType()
    {
        // The four rarity keys are fixed, so an owned enemy with any other Type throws at the
        // lookup below. Adding these keys a second time would throw, and the constructor is the
        // only caller here.
        EnemyUserDataInType.Add("Common", new List<int>());
        EnemyUserDataInType.Add("Rare", new List<int>());
        EnemyUserDataInType.Add("Epic",new List<int>());
        EnemyUserDataInType.Add("Legendary", new List<int>());
        foreach (var item in EnemyUserData)
        {  
            EnemyUserDataInType[item.Value.Type].Add(item.Key);
        }

    }
    public bool IsNewcard(int enemyId)
    {
        return !EnemyUserData.ContainsKey(enemyId);
    }

    public void UpdateCoin(int coin)
    {
        Coin += coin;
        PlayerPrefs.SetInt(StaticDatagame.Coin, Coin);
        // The saved value is read back into Gamemanager's UserData, which keeps that instance in
        // step with PlayerPrefs.
        Gamemanager.Instance.UserData.Coin = PlayerPrefs.GetInt(StaticDatagame.Coin);
    }

    public void UpdateGem(int gem)
    {
        Gem += gem;
        PlayerPrefs.SetInt(StaticDatagame.Gem, Gem);
        Gamemanager.Instance.UserData.Gem = PlayerPrefs.GetInt(StaticDatagame.Gem);
    }

    public void UpdateExp(int exp)
    {
        CurrentExp += exp;
        // The level check runs before saving, so a guest's saved exp is the remainder left after
        // any level-ups.
        CheckUpgradeUserLevel();
        if (StaticDatagame.IsGuest == true)
        {
            PlayerPrefs.SetInt(StaticDatagame.UserCurrentExp, CurrentExp);
        }
    }

    public void CheckUpgradeUserLevel()
    {
        if (CurrentExp >= ExpNeedUpgrade)
        {
            // Several levels can be gained at once. With ExpNeedUpgrade 100 and CurrentExp 250,
            // the level rises by 2 and the exp becomes 50. ExpNeedUpgrade itself is not changed
            // here.
            int upgradeTimes = CurrentExp / ExpNeedUpgrade;
            CurrentExp = CurrentExp % ExpNeedUpgrade;
            LevelUserInfomation += upgradeTimes;



            PlayerPrefs.SetInt(StaticDatagame.UserLevel, LevelUserInfomation);

            Gamemanager.Instance.UpdateInfomationUser();
        }
    }
}
