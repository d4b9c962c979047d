/*
 * One spawn button in the battle bar that shows an enemy's mana cost, rarity border and level,
 * spends energy on click and then starts a reload. EnemyIcon holds the black-and-white sprite and
 * serves as the cover while the button cannot be used. After each spawn, the parent
 * EnemySixModeButtonController checks every button against the remaining energy.
 */
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemySixModeButtonClickController : EnemyButtonClickController
{
    public GameObject EffectSelect;
    
    public float ReloadTime=2f;
    
    public void SetUp(int EnergyToSpawn, Sprite spriteIconBlackWhite, Sprite spriteIconColor, int enemyId,string type,string kindOfEnemy, string _level,bool active=true,float reloadTime = 1f)
    {
        EnergyToSpawnText.text = string.Empty + EnergyToSpawn;
        EnemyIcon.sprite = spriteIconBlackWhite;
        EnemyIconColor.sprite = spriteIconColor;
        _energytoSpawn = EnergyToSpawn;
        _countDownTimeController.CurrentMana = EnergyToSpawn;
        EnemyIcon.gameObject.SetActive(active);
        this.IdEnemy =enemyId;

        ReloadTime = reloadTime;
        this.Type = type.Trim();
        Level.text = _level;
        // A rarity outside the four cases leaves the border sprite unchanged.
        switch (UltiGenerics.ParseKind(Type))
        {
            case Gamemanager.KindCard.Common:
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardShort[0];
                break;
            case Gamemanager.KindCard.Rare:
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardShort[1];
                break;
            case Gamemanager.KindCard.Epic:
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardShort[2];
                break;
            case Gamemanager.KindCard.Legendary:
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardShort[3];
                break;
            default:
                break;
        }
        
        // IsSpell is only set true here, never false, so a button set up again for a non-spell
        // enemy keeps an earlier true.
        if (kindOfEnemy == "Spell")
        {
            this.IsSpell = true;
        }
    }

    public override void TaskOnClick(bool isSellected=true)
    {
        // While the cover is visible in the hierarchy the click is ignored, so a button cannot
        // spawn twice in a row.
        if (EnemyIcon.gameObject.activeInHierarchy)
        {
            return;
        }
        if (isSellected)
        {
            Singleton<Gamemanager>.Instance.PlayAudio(_audio, _volume, transform.position);
        }
        if(EffectSelect!=null)
            EffectSelect.SetActive(true);
        // Energy is taken before the parent refresh, so every button is compared against the
        // reduced total.
        Singleton<GuiLevelController>.Instance.EnergyBarController.DecreaseEnergy(_energytoSpawn);
        GetComponentInParent<EnemySixModeButtonController>().UpdateEnemyButtonSixMode();
        
        _ReSetButtonRunning();
    }

    /// <summary>
    /// Resets the button running.
    /// </summary>
    public void _ReSetButtonRunning()
    {
        EnemyIcon.gameObject.SetActive(true);
        EnemyIcon.transform.GetChild(0).localScale = Vector3.one;
        _countDownTimeController.SetUp(ReloadTime);
        _countDownTimeController.Reset();
    }

    /// <summary>
    /// Unlike _ReSetButtonRunning, this does not reset the countdown; it hides the last child and
    /// sets running, and SetRunning also turns spell mode on.
    /// </summary>
    public void Lock()
    {
        EnemyIcon.gameObject.SetActive(true);
        EnemyIcon.transform.GetChild(0).localScale = Vector3.one;
        _countDownTimeController.SetUp(ReloadTime);
        this.transform.GetChild(transform.childCount - 1).gameObject.SetActive(false);
        this.SetRunning(true);
    }
    /// <summary>
    /// Sets running and spell mode together; SetIsRunning changes running alone.
    /// </summary>
    public void SetRunning(bool running)
    {
        _countDownTimeController.IsRunning = running;
        this.SetSpellMode(running);
    }

    public void SetSpellMode(bool spellMode)
    {
        _countDownTimeController.IsSpellMode = spellMode;
    }
    public void SetIsRunning(bool running)
    {
        _countDownTimeController.IsRunning = running;
    }

    public override void ActiveSpellMode()
    {
        Singleton<GuiLevelController>.Instance.SpellArea.gameObject.SetActive(true);
        // Remembers whether the cover showed before spell mode forces it on.
        _lastActiveSelf = EnemyIcon.gameObject.activeSelf;
        _countDownTimeController.IsSpellMode = true;
        EnemyIcon.gameObject.SetActive(true);
    }

    public override void ResetActive()
    {
        Singleton<GuiLevelController>.Instance.SpellArea.gameObject.SetActive(false);
        _countDownTimeController.IsSpellMode = false;
        EnemyIcon.gameObject.SetActive(true);
    }
}
