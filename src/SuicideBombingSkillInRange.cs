/*
 * Runs a chain of delayed callbacks from one counter trigger: the damage pass, the effect, the
 * bomb drop and the bomber's own removal each fire on their own timer. Their order therefore
 * depends only on TimeDelayActiveDamage, TimeDelayCreateBom and the fixed 0.5 s delays. The
 * removal runs on every trigger, even when nobody was in range.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

/// <summary>
/// On every TimetoActiveSkill-th call, the bomber hits each opponent in range with DamageCaused
/// (through its SuicideBombingSkillController), drops a bomb aimed at the first of them, then
/// removes itself from its ground lane.
/// </summary>
public class SuicideBombingSkillInRange : SkillBaseController
{
    public Character _character;

    public float ActiveTime;

    public float TimeDelayCreateBom;

    public float TimeDelayActiveDamage;

    public Vector3 OffsetNotActive;

    public int DamageCaused;

    public bool IsCauseDamage;

    public GameObject Boom;

    [Range(0,2)]
    public int TimeBettweenTwoCaused;

    /// <summary>
    /// Its position at bomb time is the bomb's spawn point.
    /// </summary>
    public Transform OffsetBom;

    /// <summary>
    /// Forwarded to the bomb as its box-width multiplier on landing.
    /// </summary>
    public float RangeAttack;

    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (ActiveSkillPercent == 0)
        {
            return;
        }
        TimetoActiveSkill = (int)(100 / ActiveSkillPercent);
        if (++t == TimetoActiveSkill)
        {

            t = 0;
            // A copy, because the delayed callbacks read it after this call returns.
            List<Transform> targetList = new List<Transform>(GetListTarGet(Target, kindOfEnemy));
            if (targetList.Count > 0)
            {
                Timing.CallDelayed(TimeDelayActiveDamage, () =>
                {
                    // Unity's object truthiness skips destroyed targets. All targets share this
                    // one controller, so each call re-points it: every target takes the immediate
                    // DamageCaused hit, while the periodic hits follow the last one.
                    foreach (Transform target in targetList) if (target) GetComponent<SuicideBombingSkillController>().Active(ActiveTime, DamageCaused, DamageCaused, TimeBettweenTwoCaused, kindOfEnemy, target, IsCauseDamage);
                });

                if (audioClip != null)
                {
                    Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);
                }
                if (SkillEffect != null)
                {
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {
                        Timing.CallDelayed(0.5f,()=>
                        {
                            var go = Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.identity);
                            Timing.CallDelayed(1f,()=> { Destroy(go); }
                            );
                        });
                       
                    }
                    else
                    {
                        Timing.CallDelayed(0.5f, () =>
                        {
                            var go = Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.Euler(0f, 180f, 0f));
                            Timing.CallDelayed(1f, () => { Destroy(go); }
                            );
                        });
                       
                    }
                }
                if (Boom != null)
                {
                    Timing.CallDelayed(TimeDelayCreateBom,()=>
                    {
                        var boom = Instantiate(Boom, OffsetBom.position,Quaternion.identity);
                        // The bomb takes the character's AttackDamge rather than DamageCaused.
                        // targetList[0].position is read when this callback runs, so it is the
                        // first target's position at drop time.
                        boom.GetComponent<BoommController>().setup(_character.Data.TargetLand,_character.Data.KindofEnemy,_character.Data.AttackDamge,targetList[0].position,RangeAttack,ActiveTime);
                    });
                }

             }
            try
            {
                // With TimeDelayActiveDamage or TimeDelayCreateBom above this fixed 0.5 s, the
                // bomber is already out of its lane and inactive when those callbacks run.
                Timing.CallDelayed(0.5f, () =>
                {
                    if (_character.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
                    {
                        // Taking the bomber out of the ground lane keeps the position-based
                        // searches from finding it after it disappears.
                        Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName].Remove(_character.transform);
                    }
                    else
                    {
                        Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName].Remove(_character.transform);
                    }
                    _character.gameObject.SetActive(false);


                });
            }
            catch (System.Exception)
            {
                
                
            }
        }

    }
    
    /// <summary>
    /// Ignores the target list argument and scans only the opponents' ground lane; the range test
    /// is strict, unlike the inclusive one in AntiDamageSkillInRange.
    /// </summary>
    protected override List<Transform> GetListTarGet(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> targetList = new List<Transform>();

        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (Transform unit in Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName])
            {
                    
                if (Value(unit.position, transform.position) < GetTargetListRange)
                {
                    targetList.Add(unit);
                }
            }
            

            
            return targetList;
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (Transform unit in Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName])
            {
                if (Value(unit.position, transform.position) < GetTargetListRange)
                {
                    targetList.Add(unit);
                }
            }
            return targetList;
        }

        return targetList;

    }

	void Update ()
    {
		
	}
}
