/*
 * Locked-card variant of the collection card: the same open/close toggle and shared selection,
 * except that opening passes the card to a ViewCardLock component instead of ViewButton. SetupData
 * writes the backing fields directly, which stores the same values as the base setters.
 */
using I2.Loc;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyCardLockInfomation : EnemyCardInfomation
{
    protected override void Start()
    {
        base.Start();
    }

    public override void SetupData(int enemyLevel, int enemyId, int currentCard, int targetCard, string type, string characterType)
    {
        this._enemyLevel = enemyLevel;
        this._enemyId = enemyId;
        this._currentCard = currentCard;
        this._targetCard =
            targetCard;
        this.Type = type;
        CharacterType = characterType;
    }

    protected override void TaskOnClick()
    {
        if (!_isdrop && Singleton<GuiMenuController>.Instance.LastSelectedCard != null &&
            Singleton<GuiMenuController>.Instance.LastSelectedCard != this)
        {
            Singleton<GuiMenuController>.Instance.LastSelectedCard = this;
        }

        ActionClick();
    }

    public override void ActionClick()
    {
        
        if (_isdrop == false)
        {
            _isdrop = !_isdrop;
            Singleton<GuiMenuController>.Instance.LastSelectedCard = this;
            // With no ViewCardLock attached, the card still counts as open and selected but shows
            // nothing.
            if (GetComponent<ViewCardLock>())
            {
                GetComponent<ViewCardLock>().TaskOnClick(this);
            }
        }
        else
        {
            if (Singleton<GuiMenuController>.Instance.LastSelectedCard == this)
            {
                Singleton<GuiMenuController>.Instance.LastSelectedCard = null;
            }

            _isdrop = !_isdrop;
        }
    }
}
