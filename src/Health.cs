using UnityEngine;

/// <summary>
/// A unit's or tower's health, kept in Character.Data. Damage lowers it, updates the bar (the
/// tower bars of GuiLevelController for a tower), floats the number and lets a payback skill
/// answer the attacker. At 0 a unit goes to DeathControllerCharacter, and a fallen tower ends the
/// battle. A unit at 0 takes no more damage or healing.
/// </summary>
public class Health : MonoBehaviour
{
    private Character _character;

    public float CurrentHealth
    {
        get { return _character.Data.CurrentHealth; }
    }

    private void Awake()
    {
        _character = GetComponent<Character>();
    }

    /// <param name="kindOfEnemy">The attacker's side.</param>
    /// <param name="instigator">The attacker, which a SuperPaybackSkillController may hit back.</param>
    /// <param name="isPoison">Floats the number in the poison style.</param>
    public void Damage(int damage, CharacterData.KindOfEnemy kindOfEnemy, Transform instigator = null, bool isPoison = false)
    {
        if (CurrentHealth <= 0)
        {
            return;
        }
        _character.Data.CurrentHealth -= damage;
        UpdateBar(true);
        if (GetComponent<DamageFloatingController>())
        {
            GetComponent<DamageFloatingController>().CreateDamageText(damage, kindOfEnemy, isPoison ? DamageFloatingController.StateDamage.POISON : DamageFloatingController.StateDamage.NORMAL);
        }
        if (CurrentHealth <= 0)
        {
            Kill(kindOfEnemy);
        }
        else if (instigator != null && GetComponent<SuperPaybackSkillController>())
        {
            GetComponent<SuperPaybackSkillController>().Active(_character.Data.KindofEnemy, damage, instigator);
        }
    }

    /// <summary>
    /// Heals by amount, truncated, up to the full Health; the bar is updated without being shown.
    /// </summary>
    public void Revive(float amount, CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (CurrentHealth <= 0)
        {
            return;
        }
        _character.Data.CurrentHealth = Mathf.Min(CurrentHealth + (int)amount, _character.Data.Health);
        UpdateBar(false);
    }

    private void UpdateBar(bool show)
    {
        if (gameObject.tag == StaticDatagame.TowerTag)
        {
            GuiLevelController.Instance.UpdateHealthBar(_character.Data.KindofEnemy, 0f, _character.Data.Health, CurrentHealth);
        }
        else
        {
            GuiLevelController.Instance.UpdateBarUser(GetComponent<HealthBar>().Bar, CurrentHealth, 0f, _character.Data.Health, show);
        }
    }

    /// <summary>
    /// A fallen Enemy tower wins the battle and a fallen Player tower loses it. A unit first
    /// poisons the killer's side if it has PoisonOnDeadSkillController, then dies.
    /// </summary>
    private void Kill(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (gameObject.tag == StaticDatagame.TowerTag)
        {
            if (_character.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
            {
                GuiLevelController.Instance.ShowWinPanel();
            }
            else
            {
                GuiLevelController.Instance.ShowDefeatPanel();
            }
            return;
        }
        if (GetComponent<PoisonOnDeadSkillController>())
        {
            GetComponent<PoisonOnDeadSkillController>().Active(kindOfEnemy);
        }
        GetComponent<DeathControllerCharacter>().Death();
    }
}
