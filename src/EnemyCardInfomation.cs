/*
 * Base for a collection card that opens and closes a detail view on click and records itself as
 * GuiMenuController's selected card. Each click flips _isdrop: opening takes the shared selection
 * and hands this card to a ViewButton on the same object, and closing clears the selection only if
 * it still points here. SetupData stores what the view reads back through the properties.
 */
using I2.Loc;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyCardInfomation : MonoBehaviour
{
    protected int _enemyId;

    protected Button btn;

    /// <summary>
    /// True while this card is open. It is per card: if A opens and then B opens, A keeps true, so
    /// A's next click only closes it without showing the view.
    /// </summary>
    protected bool _isdrop = false;

    /// <summary>
    /// Defaults until SetupData runs: level 1, 5 of 10 cards, Common, Tank.
    /// </summary>
    protected int _enemyLevel = 1;

    protected int _currentCard = 5;

    protected int _targetCard = 10;

    protected string _type = "Common";

    protected string _characterType = "Tank";

    protected virtual void Start()
    {
        // Needs a Button on the same object; the handler is added once, in Start.
        btn = GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);
    }

    
    public int TargetCard
    {
        get
        {
            return _targetCard;
        }
        set
        {
            _targetCard = value;
        }
    }

    
    public int CurrentCard
    {
        get
        {
            return _currentCard;
        }
        set
        {
            _currentCard = value;
        }
    }

    
    public int EnemyId
    {
        get
        {
            return _enemyId;
        }

        set
        {
            _enemyId = value;
        }
    }

    
    public int EnemyLevel
    {
        get
        {
            return _enemyLevel;
        }

        set
        {
            _enemyLevel = value;
        }
    }

    
    public string CharacterType
    {
        get
        {
            return _characterType;
        }

        set
        {
            _characterType = value;
        }
    }

    
    public string Type
    {
        get
        {
            return _type;
        }

        set
        {
            _type = value;
        }
    }

    public virtual void SetupData(int enemyLevel,int enemyId, int currentCard, int targetCard, string type, string characterType)
    {
        this.EnemyLevel = enemyLevel;
        this.EnemyId = enemyId;
        this.CurrentCard = currentCard;
        this.TargetCard = targetCard;
        this.Type = type;
        this.CharacterType = characterType;
    }

    /// <summary>
    /// Xét sự kiện Nút được Click
    /// </summary>
    protected virtual void TaskOnClick()
    {
        // The shared selection is overwritten here only when this card opens and another card
        // already holds it. When nothing is selected, ActionClick sets it; a closing card leaves
        // the other card's selection alone.
        if(!_isdrop && Singleton<GuiMenuController>.Instance.LastSelectedCard != null && Singleton<GuiMenuController>.Instance.LastSelectedCard != this)
        {
            Singleton<GuiMenuController>.Instance.LastSelectedCard = this;
        }
        ActionClick();
    }

    /// <summary>
    /// Bật Panel Thông tin nhân vật mà ở Slot thẻ được Click
    /// </summary>
    public virtual void ActionClick()
    {
        
        // Opening sets the flag and the selection first; with no ViewButton attached, nothing else
        // happens.
        if (_isdrop==false)
        {
            _isdrop = !_isdrop;
            Singleton<GuiMenuController>.Instance.LastSelectedCard = this;
            if (GetComponent<ViewButton>())
            {
                GetComponent<ViewButton>().TaskOnClick(this);
            }
        }
        else
        {
            if(Singleton<GuiMenuController>.Instance.LastSelectedCard == this)
            {
                Singleton<GuiMenuController>.Instance.LastSelectedCard = null;
            }
            
            _isdrop = !_isdrop;
        }
    }
}
