/*
 * Shows the player's three battle decks as a sliding panel of card rows, limits which deck can be
 * picked by player level, and fills card slots from saved decks or from a level's enemy list.
 * Awake gathers the child CardController rows, which are then indexed by deck number, and
 * positions the panel before any setup runs. Deck edits go to the matching row and, for guests,
 * are also written to PlayerPrefs.
 */
using System.Collections.Generic;
using I2.Loc;
using I2.Loc.SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleDeckController : MonoBehaviour
{

    public CardController[] _cardControllerArray;

    public BattleSelectButton[] _battleSelectButtonArray;

    public RectTransform RectBattleDeck;

    /// <summary>
    /// Length is the page spacing used by Awake; Width and Height are the slot hit size handed to
    /// the row's position lookup.
    /// </summary>
    public float Length = 720;
    public float Width = 70;
    public float Height = 90;

    public CardController[] CardControllerArray { get { return _cardControllerArray; } set { _cardControllerArray = value; } }


    private void Awake()
    {
        CardControllerArray = GetComponentsInChildren<CardController>();
        if (RectBattleDeck != null)
        {
            // Page x = Length - deck * Length: with Length 720, deck 0 sits at 720, deck 1 at 0
            // and deck 2 at -720. When select buttons exist, SetUp runs next and SetUpButton moves
            // the panel again using a 400 step.
            RectBattleDeck.localPosition = new Vector3(Length - (Singleton<Gamemanager>.Instance.UserData.CurrentBattleDeck * Length), RectBattleDeck.localPosition.y, 0);
        }
        if (_battleSelectButtonArray.Length != 0)
        {
            SetUp(Singleton<Gamemanager>.Instance.UserData.CurrentBattleDeck);
        }

    }

    public void SetUp(int buttonId)
    {
        // Buttons 0, 1 and 2 appear once the level exceeds 0, 10 and 20, so a level of 15 shows
        // the first two; the array needs at least three entries.
        _battleSelectButtonArray[0].gameObject.SetActive(Singleton<Gamemanager>.Instance.UserData.LevelUserInfomation > 0);
        _battleSelectButtonArray[1].gameObject.SetActive(Singleton<Gamemanager>.Instance.UserData.LevelUserInfomation > 10);
        _battleSelectButtonArray[2].gameObject.SetActive(Singleton<Gamemanager>.Instance.UserData.LevelUserInfomation > 20);
        SetUpButton(buttonId);
    }

    public void SetUpButton(int buttonId)
    {
        // After both loops each of the first three buttons shows its lock, so buttonId must be
        // below 3; the line after them clears the lock on the chosen deck only.
        for (int i = 0; i < buttonId; i++)
        {
            _battleSelectButtonArray[i].Lock.SetActive(true);
        }

        for (int i = 0; i < 3; i++)
        {
            _battleSelectButtonArray[i].Lock.SetActive(true);
        }

        _battleSelectButtonArray[buttonId].Lock.SetActive(false);
        // Slides the panel 400 units per deck: deck 0 at 400, deck 1 at 0, deck 2 at -400.
        RectBattleDeck.localPosition = new Vector3(400 - (buttonId * 400), RectBattleDeck.localPosition.y, 0);
    }
    //Set Upcard at EnemyControllers
    public void SetUpCard()
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < StaticDatagame.CurrentSlotBattleDeck; j++)
            {
                // A stored id of 0 marks an empty slot, so the last argument tells the row whether
                // the slot holds a card.
                if (Singleton<Gamemanager>.Instance.UserData.BattleDeck[i][j] != 0)
                {
                    CardControllerArray[i].SetUp(j, Singleton<Gamemanager>.Instance.UserData.BattleDeck[i][j], true);
                }
                else
                {
                    CardControllerArray[i].SetUp(j, Singleton<Gamemanager>.Instance.UserData.BattleDeck[i][j], false);
                }
            }
        }

    }

    /// <summary>
    /// Sets up enemy from game plan.
    /// </summary>
    /// <param name="gameplanData">Gameplan data.</param>
    public void SetUpEnemyFormGamePlan(List<GamePlan> gameplanData)
    {
        // Only the first row is used. If gameplanData has 3 entries, slots 0 to 2 show those
        // enemies with mana, rarity and hero type from Enemydata, and every later slot up to
        // MaxSlotBattleDeck is hidden.
        for (int i = 0; i < StaticDatagame.MaxSlotBattleDeck; i++)
        {
            if (i >= gameplanData.Count)
            {
                CardControllerArray[0]._cardButtonControllerArray[i].gameObject.SetActive(false);
            }
            else
            {
                CardControllerArray[0]._cardButtonControllerArray[i].gameObject.SetActive(true);
                CardControllerArray[0]._cardButtonControllerArray[i].SetUpDataCardInfomation(gameplanData[i].LevelEnemy, gameplanData[i].IdEnemy, 0, 0, (int)Singleton<Gamemanager>.Instance.Enemydata[gameplanData[i].IdEnemy].Mana, Singleton<Gamemanager>.Instance.Enemydata[gameplanData[i].IdEnemy].Type, Singleton<Gamemanager>.Instance.Enemydata[gameplanData[i].IdEnemy].TypeHero);
            }
        }
    }

    public void UpdateCardEnemy(int index, int enemyId, int currentCard, int enemyLevel, int targetCard)
    {
        // Every slot of the deck that holds enemyId is updated, so a card placed twice has both
        // copies refreshed.
        for (int j = 0; j < StaticDatagame.MaxSlotBattleDeck; j++)
        {
            if (Singleton<Gamemanager>.Instance.UserData.BattleDeck[index][j] == enemyId)
            {
                CardControllerArray[index].UpdateData(j, enemyId, currentCard, enemyLevel, targetCard);
            }
        }
    }

    public List<int> GetButtonIdInBattleDeck(int currentDeck, int enemyId, Vector2 position)
    {
        return CardControllerArray[currentDeck].GetButtonIdInBattleDeck(enemyId, Width, Height, position.x, position.y);

    }

    public void SetData(int currentDeck, int enemyId, int index)
    {
        CardControllerArray[currentDeck].SetData(enemyId, index);
        // Guests keep decks in PlayerPrefs, keyed by the BattleDeck prefix, the deck number and
        // the one-based slot, so slot index 2 is saved as slot 3.
        if (StaticDatagame.IsGuest)
        {
            PlayerPrefs.SetInt(StaticDatagame.BattleDeck + currentDeck + "" + (index + 1), enemyId);
        }
    }
}
