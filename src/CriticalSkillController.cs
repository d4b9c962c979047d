using UnityEngine;

/// <summary>
/// At each attack start, with chance RateActive, makes the unit's next hit critical: it deals
/// DamageIncrease percent of the damage, so 150 turns 40 into 60.
/// </summary>
public class CriticalSkillController : MonoBehaviour
{
    [Range(0f, 100f)]
    public float RateActive;
    [Tooltip("% dame Critical")]
    [Range(120f, 200f)]
    public float DamageIncrease;
    public GameObject Effect;
    public Vector3 OffSetVector;
    public float ActiveTime;
    public AudioClip audioClip;

    [Header("Level Requiment To Unlock")]
    public IELevelRequiment LevelRquiment = IELevelRequiment.Level1;

    public void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (GetComponent<Character>().Data.EnemyLevel < (int)LevelRquiment)
        {
            return;
        }
        if (UltiGenerics.RandomMinTwice(RateActive))
        {
            GetComponent<Character>().IncreaseAttackDamgePercent = DamageIncrease / 100f - 1;
            if (audioClip != null)
            {
                Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);
            }
            if (Effect != null)
            {
                // Enemy-side effects are turned 180° about Y, and the effect lives ActiveTime.
                GameObject effect = Instantiate(Effect, transform.position + OffSetVector, kindOfEnemy == CharacterData.KindOfEnemy.Player ? Quaternion.identity : Quaternion.Euler(0, 180, 0));
                effect.transform.SetParent(transform, true);
                Destroy(effect, ActiveTime);
            }
        }
    }
}
