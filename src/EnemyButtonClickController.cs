/*
 * Drives one slot of the in-battle enemy card row: it shows the card's mana cost, icons, rarity
 * border and level, and keeps a countdown controller in step with them. The parent
 * EnemyButtonController fills slots through SetUp and, after a play, copies the last slot's
 * contents into the played slot using the getters here. An active EnemyIcon overlay blocks play:
 * TaskOnClick returns at once. Otherwise it spends the card's energy and asks the parent to
 * refill. Spell toggles a touched flag and asks the parent to move the other slots into or out of
 * spell mode.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class EnemyButtonClickController : MonoBehaviour
{
    public TextMeshProUGUI EnergyToSpawnText;

    public TextMeshProUGUI Level;
    public Image EnemyIcon;
    public Image Boder;
    public Image XSpell;
    public Image EnemyIconColor;
    public string Type;
    public int IdEnemy;
    public int IdButton;
    public AudioClip _audio;

    [HideInInspector] public bool IsSpell;

    public bool IsTouched
    {
        get { return _isTouched; }
        set { _isTouched = value; }
    }

    public string KindOfEnemy
    {
        get { return _kindOfEnemy; }
        set { _kindOfEnemy = value; }
    }

    public int EnergytoSpawn
    {
        get { return _energytoSpawn; }
        set { _energytoSpawn = value; }
    }

    protected Button btn;
    protected int _energytoSpawn;
    /// <summary>
    /// Needs to be assigned in the Inspector; Awake calls FirstInit on it, and SetUp, spell mode
    /// and the reset methods all write to it.
    /// </summary>
    public CountDownTimeController _countDownTimeController;
    protected bool _lastActiveSelf;

    private bool _isTouched;
    private string _kindOfEnemy;

    public float _volume = 0.5f;

    public CountDownTimeController GetCountdownTime()
    {
        return _countDownTimeController;
    }


    public virtual void Awake()
    {
        Initialization();
    }

    /// <summary>
    /// Runs from Awake. For objects present at scene load, FirstInit therefore happens before the
    /// parent's Start first calls SetUp.
    /// </summary>
    public virtual void Initialization()
    {
        _countDownTimeController.FirstInit();
    }

    /// <summary>
    /// Reads the cost from Enemydata by IdEnemy, so IdEnemy must already be set. Unlike SetUp, it
    /// leaves the countdown and icons untouched.
    /// </summary>
    public void SetuDataButton()
    {
        _energytoSpawn = (int) Gamemanager.Instance.Enemydata[IdEnemy].Mana;
        EnergyToSpawnText.text = "" + _energytoSpawn;
    }

    /// <summary>
    /// isActive sets the overlay icon, so true makes the slot unplayable. count and isRunning let a
    /// countdown's progress travel with a card when the parent shifts slots, while CountDownTime is
    /// zeroed every time. Type is trimmed before matching, so "Rare " picks border 1. A type
    /// matching no case keeps the previous border sprite.
    /// </summary>
    public void SetUp(int EnergyToSpawn, Sprite spriteIconBlackWhite, Sprite spriteIconColor, int enemyId, string type,
        string kindOfEnemy, string _level,
        bool isActive = true, float count = 0, bool isRunning = false)
    {
        _isTouched = false;
        EnergyToSpawnText.text = "" + EnergyToSpawn;
        EnemyIcon.sprite = spriteIconBlackWhite;
        EnemyIconColor.sprite = spriteIconColor;
        EnemyIcon.gameObject.SetActive(isActive);
        _energytoSpawn = EnergyToSpawn;

        _countDownTimeController.CurrentMana = EnergyToSpawn;
        _countDownTimeController.CountDownTime = 0;
        _countDownTimeController.Count = count;
        _countDownTimeController.IsRunning = isRunning;
        IdEnemy = enemyId;
        Level.text = _level.Trim();
        Type = type.Trim();
        switch (Type)
        {
            case "Common":
                Boder.sprite = Gamemanager.Instance.TypeBoderCardTall[0];
                break;
            case "Rare":
                Boder.sprite = Gamemanager.Instance.TypeBoderCardTall[1];
                break;
            case "Epic":
                Boder.sprite = Gamemanager.Instance.TypeBoderCardTall[2];
                break;
            case "Legendary":
                Boder.sprite = Gamemanager.Instance.TypeBoderCardTall[3];
                break;
        }

        _kindOfEnemy = kindOfEnemy;
        if (kindOfEnemy == "Spell")
            IsSpell = true;
    }

    /// <summary>
    /// Visual-only setup: icons, border and level text change, but cost, ids and countdown do not.
    /// It uses the same rarity-to-border mapping as SetUp.
    /// </summary>
    public virtual void Intial(Sprite spriteIconBlackWhite, Sprite spriteIconColor, string type, string level_enemy)
    {
        EnemyIcon.sprite = spriteIconBlackWhite;
        EnemyIconColor.sprite = spriteIconColor;
        switch (type.Trim())
        {
            case "Common":
                Boder.sprite = Gamemanager.Instance.TypeBoderCardTall[0];
                break;
            case "Rare":
                Boder.sprite = Gamemanager.Instance.TypeBoderCardTall[1];
                break;
            case "Epic":
                Boder.sprite = Gamemanager.Instance.TypeBoderCardTall[2];
                break;
            case "Legendary":
                Boder.sprite = Gamemanager.Instance.TypeBoderCardTall[3];
                break;
        }

        Level.text = level_enemy.Trim();
    }

    /// <summary>
    /// isSellected only controls the sound; the energy is spent either way. After spending
    /// _energytoSpawn, it asks the parent to refill slot IdButton.
    /// </summary>
    public virtual void TaskOnClick(bool isSellected = true)
    {
        if (EnemyIcon.gameObject.activeSelf)
            return;
        if (isSellected)
            Gamemanager.Instance.PlayAudio(_audio, _volume, transform.position, false);
        GuiLevelController.Instance.EnergyBarController.DecreaseEnergy(_energytoSpawn);

        GetComponentInParent<EnemyButtonController>().UpdateEnemyButton(IdButton);
    }


    /// <summary>
    /// Acts on the flag before flipping it. The first touch (false) calls UpdateButtonSpellMode
    /// with active false, which puts the other slots into spell mode. The next touch passes true,
    /// which resets them.
    /// </summary>
    public virtual void Spell()
    {
        if (!_isTouched)
            GetComponentInParent<EnemyButtonController>().UpdateButtonSpellMode(IdButton,false);
        else
            GetComponentInParent<EnemyButtonController>().UpdateButtonSpellMode(IdButton);
        _isTouched = !_isTouched;
    }

    public void Reset()
    {
        EnemyIcon.gameObject.SetActive(true);
    }

    /// <summary>
    /// Records the overlay's current state, marks the countdown as spell mode and shows the
    /// overlay, so TaskOnClick ignores this slot until ResetActive.
    /// </summary>
    public virtual void ActiveSpellMode()
    {
        _lastActiveSelf = EnemyIcon.gameObject.activeSelf;
        _countDownTimeController.IsSpellMode = true;
        EnemyIcon.gameObject.SetActive(true);
    }

    public void PlaySound()
    {
        Gamemanager.Instance.PlayAudio(_audio, _volume, transform.position, false);
    }

    public float GetCount()
    {
        return _countDownTimeController.Count;
    }

    public bool GetIsRunning()
    {
        return _countDownTimeController.IsRunning;
    }

    /// <summary>
    /// Unlike Reset, this also resets the countdown controller.
    /// </summary>
    public void ReSetButtonRunning()
    {
        EnemyIcon.gameObject.SetActive(true);
        _countDownTimeController.Reset();
    }

    /// <summary>
    /// Leaves spell mode but leaves the overlay shown, whatever _lastActiveSelf recorded.
    /// </summary>
    public virtual void ResetActive()
    {
        _countDownTimeController.IsSpellMode = false;
        EnemyIcon.gameObject.SetActive(true);
    }

    public virtual void ActiveXSpell()
    {
        XSpell.gameObject.SetActive(true);
    }

    public virtual void HideXSpell()
    {
        XSpell.gameObject.SetActive(false);
    }
}
