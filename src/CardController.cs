/*
 * Keeps the grid of owned-enemy card buttons in step with Gamemanager's user data. Awake gathers
 * every CardButtonController under RootFindCardCollection in hierarchy order, and the other
 * methods index that array. Initialization fills one button per owned enemy, looks up the card
 * count its next level needs, dims buttons already in the battle deck, hides the spare ones and
 * records in _shownCount how many it filled. The later methods refresh, hide or dim single buttons
 * by index or enemy id, and GetButtonIdInBattleDeck finds buttons whose parent sits near a given
 * point.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class CardController : MonoBehaviour
{
    public GameObject RootFindCardCollection;
    [HideInInspector]
    public CardButtonController[] _cardButtonControllerArray;
    private void Awake()
    {
        if(RootFindCardCollection)
        {
            _cardButtonControllerArray = RootFindCardCollection.GetComponentsInChildren<CardButtonController>();
        }
    }

    private int _shownCount;
    public void Initialization()
    {
        // _shownCount counts the buttons that were filled. The array needs at least one button per
        // owned card, or indexing runs past its end.
        _shownCount = 0;
        foreach (var enemy in Gamemanager.Instance.UserData.EnemyUserData)
        {
            int targetCard = 0;
            // DatalevelEnemy holds one entry per level for each enemy id; when the stored level is
            // at or past that count, targetCard stays 0 and the button shows as full.
            if (enemy.Value.EnemyLevel < Gamemanager.Instance.DatalevelEnemy[enemy.Value.EnemyId].Count)
            {
                targetCard = (int)(Gamemanager.Instance.DatalevelEnemy[enemy.Value.EnemyId][enemy.Value.EnemyLevel].cardUpgrade);
            }
            
            _cardButtonControllerArray[_shownCount].SetUpDataCardInfomation(enemy.Value.EnemyLevel, enemy.Value.EnemyId,
                enemy.Value.EnemyCard, targetCard,
                (int)Gamemanager.Instance.Enemydata[enemy.Value.EnemyId].Mana, enemy.Value.Type, Gamemanager.Instance.Enemydata[enemy.Value.EnemyId].TypeHero);
            // Must follow SetUpDataCardInfomation, since dimming reads the enemy id that call
            // stores.
            _cardButtonControllerArray[_shownCount].ActiveBlackBG();
            
            _cardButtonControllerArray[_shownCount].gameObject.SetActive(true);
            _shownCount++;

        }

        // Buttons past the owned count are hidden so data from an earlier fill is not shown.
        for (int i = _shownCount; i < _cardButtonControllerArray.Length; i++)
        {
            _cardButtonControllerArray[i].gameObject.SetActive(false);
        }
    }

    public void SetUp(int index, int enemyId, bool active= true)
    {
        if (!active)
        {
            // Only hides the button; _shownCount is left unchanged.
            _cardButtonControllerArray[index].gameObject.SetActive(false);
            
        }
        else
        {
            var enemyData = Gamemanager.Instance.UserData.EnemyUserData[enemyId];
            int targetCard = 0;
            if (enemyData.EnemyLevel < Gamemanager.Instance.DatalevelEnemy[enemyData.EnemyId].Count)
            {
                targetCard = (int)(Gamemanager.Instance.DatalevelEnemy[enemyData.EnemyId][enemyData.EnemyLevel].cardUpgrade);
            }
            // Unlike Initialization, this does not refresh the dimming.
            _cardButtonControllerArray[index].SetUpDataCardInfomation(enemyData.EnemyLevel, enemyData.EnemyId, enemyData.EnemyCard, targetCard, (int)Gamemanager.Instance.Enemydata[enemyId].Mana, enemyData.Type, enemyData.TypeHero);
            _cardButtonControllerArray[index].gameObject.SetActive(true);
            
        }
    }

    public void AddCard(int enemyId)
    {
    }

    public void UpdateData(int enemyId)
    {
    }

    public void UpdateData(int index, int enemyId, int currentCard, int enemyLevel, int targetCard)
    {
            // Uses the caller's level and counts instead of the stored ones, but type and hero
            // type still come from EnemyUserData, so enemyId must be an owned enemy.
            _cardButtonControllerArray[index].SetUpDataCardInfomation(enemyLevel, enemyId,
                currentCard, targetCard,
                (int) Gamemanager.Instance.Enemydata[enemyId].Mana, Gamemanager.Instance.UserData.EnemyUserData[enemyId].Type, Gamemanager.Instance.UserData.EnemyUserData[enemyId].TypeHero);
    }

    public void UpdateBlackBg(int enemyId, bool active)
    {
        // Only the first _shownCount buttons hold current data. The search stops at the first match,
        // so each enemy id is expected on one button only.
        for (int i = 0; i < _shownCount; i++)
        {
            if (_cardButtonControllerArray[i].Infomation.EnemyId == enemyId)
            {
                _cardButtonControllerArray[i].ActiveBlackBG(active);
                break;
            }
        }
    }

    public List<int> GetButtonIdInBattleDeck(int enemyId, float width, float height, float x, float y)
    {
        var triggerCardIndex = new List<int>();
        int length = _cardButtonControllerArray.Length;
        // Scans the whole array, including hidden buttons past _shownCount, and skips the button
        // of the given enemy itself.
        for (int i = 0; i < length; i++)
        {
            if (enemyId != _cardButtonControllerArray[i].Infomation.EnemyId)
            {
                if (IsTrigger(x, y, _cardButtonControllerArray[i].transform.parent.GetComponent<RectTransform>().localPosition, width, height))
                {
                    triggerCardIndex.Add(i);
                }
            }
        }

        return triggerCardIndex;
    }

    public bool IsTrigger(float x, float y, Vector2 targetPosition, float width, float height)
    {
        // The hit test is a fixed square reaching 45 units each way from the slot centre. Example:
        // point (100, 10) against slot (140, 40) gives distances 40 and 30, both within 45, so it
        // triggers.
        if (Mathf.Abs(x - targetPosition.x) <= 45f  && Mathf.Abs(y - targetPosition.y) <= 45f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same refresh as SetUp, but the button's active state is left as it is.
    /// </summary>
    public void SetData(int enemyId, int index)
    {
        var enemyData = Gamemanager.Instance.UserData.EnemyUserData[enemyId];
        int targetCard = 0;
        if (enemyData.EnemyLevel < Gamemanager.Instance.DatalevelEnemy[enemyId].Count)
        {
            targetCard = (int)(Gamemanager.Instance.DatalevelEnemy[enemyId][enemyData.EnemyLevel].cardUpgrade);
        }
        _cardButtonControllerArray[index].SetUpDataCardInfomation(enemyData.EnemyLevel, enemyData.EnemyId, enemyData.EnemyCard, targetCard, (int)Gamemanager.Instance.Enemydata[enemyData.EnemyId].Mana, enemyData.Type, enemyData.TypeHero);
        
    }
}
