/*
 * Builds and refreshes the row of spawn buttons from the player's current battle deck. Start fills
 * each slot up to CurrentSlotBattleDeck from Enemydata and saved enemy levels and resets any the
 * player cannot afford; UpdateEnemyButtonSixMode repeats that energy check after each spawn and
 * toggles each button's last child. UpdateButtonSpellMode and CheckSpellIsActive handle spell mode
 * across all buttons.
 */
using MoreMountains.Tools;
using TMPro;
using UnityEngine;

public class EnemySixModeButtonController : EnemyButtonController
{
    public EnemySixModeButtonClickController[] _enemySixModeButtonClickControllerArray;
    
    private void Start()
    {
        Initialization();
    }

    private void Initialization()
    {
        for (int i = 0; i < StaticDatagame.CurrentSlotBattleDeck; i++)
        {
            UpdateButton(i);
            if (Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy <
                _enemySixModeButtonClickControllerArray[i].EnergytoSpawn)
            {
                _enemySixModeButtonClickControllerArray[i].Reset();
            }
        }
    }

    public void UpdateButton(int i)
    {
        // Slots wrap with i % CurrentSlotBattleDeck, so with 4 slots button 5 shows slot 1's
        // enemy.
        var idEnemy = Singleton<Gamemanager>.Instance.UserData.BattleDeck[Singleton<Gamemanager>.Instance.UserData.CurrentBattleDeck][i%StaticDatagame.CurrentSlotBattleDeck];
        float reloadTime = Singleton<Gamemanager>.Instance.Enemydata[idEnemy].ReloadTime;

        // The icon index is idEnemy - 1 while Enemydata uses idEnemy. The level comes from
        // PlayerPrefs under EnemyLevel plus the enemy Id and reads 0 if never saved; active false
        // starts with the cover hidden.
        _enemySixModeButtonClickControllerArray[i].SetUp(
            (int)Singleton<Gamemanager>.Instance.Enemydata[idEnemy].Mana,
            Singleton<Gamemanager>.Instance.SpriteBlack,
            Singleton<Gamemanager>.Instance.IconEnemy[idEnemy - 1], idEnemy,
            Singleton<Gamemanager>.Instance.Enemydata[idEnemy].Type,
            Singleton<Gamemanager>.Instance.Enemydata[idEnemy].KindOfEnemy,
            PlayerPrefs.GetInt(StaticDatagame.EnemyLevel + Singleton<Gamemanager>.Instance.Enemydata[idEnemy].Id) + "",false, reloadTime);
    }

    public void UpdateEnemyButtonSixMode()
    {
        var length = _enemySixModeButtonClickControllerArray.Length;
        for (int i = 0; i < length; i++)
        {
            if (Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy <
                _enemySixModeButtonClickControllerArray[i].EnergytoSpawn)
            {
                _enemySixModeButtonClickControllerArray[i].Reset();
                // The last-child toggling below runs only when the tutorial is DONE and was not
                // skipped; otherwise only Reset applies.
                if (TutorialController.Instance.StateTutorial != TutorialController.TutorialState.DONE || Singleton<Gamemanager>.Instance.InitialData.IsSkipTutorial)
                {
                    continue;
                }
                // When unaffordable, the last child is hidden if the cover shows or the countdown
                // runs, and otherwise left as it was.
                if (_enemySixModeButtonClickControllerArray[i].EnemyIcon.gameObject.activeSelf || _enemySixModeButtonClickControllerArray[i].GetIsRunning())
                {
                    _enemySixModeButtonClickControllerArray[i].transform.GetChild(_enemySixModeButtonClickControllerArray[i].transform.childCount - 1).gameObject.SetActive(false);
                }
            }
            else
            {
                if (TutorialController.Instance.StateTutorial != TutorialController.TutorialState.DONE || Singleton<Gamemanager>.Instance.InitialData.IsSkipTutorial)
                {
                    continue;
                }
                // When affordable, the last child shows only if the cover is hidden and no
                // countdown runs.
                if (!_enemySixModeButtonClickControllerArray[i].EnemyIcon.gameObject.activeSelf && !_enemySixModeButtonClickControllerArray[i].GetIsRunning())
                {
                    _enemySixModeButtonClickControllerArray[i].transform.GetChild(_enemySixModeButtonClickControllerArray[i].transform.childCount - 1).gameObject.SetActive(true);
                }
                else
                {
                    _enemySixModeButtonClickControllerArray[i].transform.GetChild(_enemySixModeButtonClickControllerArray[i].transform.childCount - 1).gameObject.SetActive(false);
                }
            }
        }
    }

    public override void UpdateButtonSpellMode(int index,bool active = true)
    {
        // true takes the other buttons out of spell mode and hides this one's X; false puts them
        // into spell mode and shows this one's X. Both loops need MaxSlotBattleDeck buttons.
        if (active)
        {
            for (int i = 0; i < StaticDatagame.MaxSlotBattleDeck; i++)
            {
                if (index != i)
                {
                    _enemySixModeButtonClickControllerArray[i].ResetActive();
                }
                else
                {
                    _enemySixModeButtonClickControllerArray[i].HideXSpell();
                }
            }
        }
        else
        {
            for (int i = 0; i < StaticDatagame.MaxSlotBattleDeck; i++)
            {
                if (index != i)
                {
                    _enemySixModeButtonClickControllerArray[i].ActiveSpellMode();
                }
                else
                {
                    _enemySixModeButtonClickControllerArray[i].ActiveXSpell();
                }
            }
        }
    }

    public override bool CheckSpellIsActive()
    {
        // Returns true at the first button in spell mode; an empty array gives false.
        foreach (var enemySixModeButtonClickController in _enemySixModeButtonClickControllerArray)
        {
            if (enemySixModeButtonClickController.GetCountdownTime().IsSpellMode)
            {
                return true;
            }
        }
        return false;
    }
}
