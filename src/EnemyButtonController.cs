/*
 * Manages the row of enemy card slots under this object, dealing cards from the current battle
 * deck in turn. Start collects the child slots and deals five cards: slots 0–3 get their overlay
 * hidden, and slot 4 gets it shown. When a card is played, the last slot's card moves into the
 * played slot and a fresh card is dealt into the last slot, so the last slot holds the next card
 * in line. It also toggles spell mode across slots 0–3 and reports whether any slot is in spell
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyButtonController : MonoBehaviour
{
    /// <summary>
    /// Grows on every deal and wraps modulo CurrentSlotBattleDeck. For example, with 8 deck slots
    /// the ninth deal (index 8) takes deck slot 0 again.
    /// </summary>
    private int _drawIndex = 0;

    private EnemyButtonClickController[] _enemyButtonClickControllerArray;

    private void Start()
    {
        _enemyButtonClickControllerArray = GetComponentsInChildren<EnemyButtonClickController>();
        Initialization();
    }

    /// <summary>
    /// Order matters. The played slot copies the last slot first. Then every slot except the last
    /// gets its overlay shown if its cost exceeds CurrentEnergy. Only after that is the last slot
    /// redealt.
    /// </summary>
    public void UpdateEnemyButton(int index)
    {
        var length = _enemyButtonClickControllerArray.Length - 1;
        UpdateButtonAfterClick(index);
        for (int i = 0; i < length; i++)
        {
            if (Gamemanager.Instance.EnergyPlayer.CurrentEnergy < _enemyButtonClickControllerArray[i].EnergytoSpawn)
                _enemyButtonClickControllerArray[i].Reset();
        }

        UpdateButton(length);
    }

    public void UpdateButtonAfterClick(int slot)
    {
        var nextSlot = _enemyButtonClickControllerArray.Length - 1;
        _enemyButtonClickControllerArray[slot].SetUp
        (
            _enemyButtonClickControllerArray[nextSlot].EnergytoSpawn,
            _enemyButtonClickControllerArray[nextSlot].EnemyIcon.sprite,
            _enemyButtonClickControllerArray[nextSlot].EnemyIconColor.sprite,
            _enemyButtonClickControllerArray[nextSlot].IdEnemy,
            _enemyButtonClickControllerArray[nextSlot].Type,
            _enemyButtonClickControllerArray[nextSlot].KindOfEnemy,
            string.Concat(_enemyButtonClickControllerArray[nextSlot].Level.text, ""),
            _enemyButtonClickControllerArray[nextSlot].EnemyIcon.gameObject.activeSelf,
            count: _enemyButtonClickControllerArray[nextSlot].GetCount(),
            isRunning: _enemyButtonClickControllerArray[nextSlot].GetIsRunning()
        );
    }


    public void UpdateButton(int slot, bool active = true)
    {
        // Deck entries are enemy ids, and icons are indexed by id - 1.
        var enemyId = Gamemanager.Instance.UserData.BattleDeck[Gamemanager.Instance.UserData.CurrentBattleDeck][
            (_drawIndex++) % StaticDatagame.CurrentSlotBattleDeck];


        _enemyButtonClickControllerArray[slot].SetUp
        (
            (int) Gamemanager.Instance.Enemydata[enemyId].Mana,
            Gamemanager.Instance.IconEnemy[enemyId - 1],
            Gamemanager.Instance.IconEnemy[enemyId - 1],
            enemyId, Gamemanager.Instance.Enemydata[enemyId].Type,
            Gamemanager.Instance.Enemydata[enemyId].KindOfEnemy,
            string.Concat(PlayerPrefs.GetInt(StaticDatagame.EnemyLevel + Gamemanager.Instance.Enemydata[enemyId].Id)
                , ""), isActive: active);
    }

    private void Initialization()
    {
        for (int i = 0; i < 4; i++)
        {
            UpdateButton(i, false);
        }

        UpdateButton(4);
    }

    public virtual void UpdateButtonSpellMode(int index, bool active = true)
    {
        if (active)
        {
            for (int i = 0; i < 4; i++)
                if (index != i)
                    _enemyButtonClickControllerArray[i].ResetActive();
        }
        else
        {
            for (int i = 0; i < 4; i++)
                if (index != i)
                    _enemyButtonClickControllerArray[i].ActiveSpellMode();
        }
    }

    public virtual bool CheckSpellIsActive()
    {
        var lenght = _enemyButtonClickControllerArray.Length;
        for (int i = 0; i < lenght; i++)
        {
            if (_enemyButtonClickControllerArray[i].GetCountdownTime().IsSpellMode)
                return true;
        }

        return false;
    }
}
