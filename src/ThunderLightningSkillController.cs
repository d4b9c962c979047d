/*
 * Runs one cast of a chained lightning attack from the caster to a target, and optionally on to a
 * second one. Active stores the cast settings, aims the bolt at the target's EndLightning and
 * schedules timed steps. In order, these show the bolt, damage the first target, then freeze it,
 * draw a chain bolt, and damage and freeze the second target at a reduced rate. Update counts the
 * active time and hides the bolt when it runs out or the first target's health falls to zero. End
 * points are read from each target's own copy of this component.
 */
using System;
using DG.Tweening;
using DigitalRuby.ThunderAndLightning;
using UnityEngine;

public class ThunderLightningSkillController : MonoBehaviour
{
    float _activeTime;
    bool _isRunning;
    float t;
    CharacterData.KindOfEnemy _kindOfEnemy;
    
    Transform Root;
    float RateCastingAttack;
    float DistanceAffect;
    float CountAffect;
    float DamageReductionAffect;
    GameObject ThunderLightning;
    GameObject Lightning;
    Transform root;
    /// <summary>
    /// End point that bolts aimed at this unit attach to.
    /// </summary>
    public GameObject EndLightning;

    public Transform target1;
    public Transform target2;
    void Update()
    {
        if (_isRunning)
        {
            // If t is still less than the target time
            if (t < _activeTime)
            {
                // Add to t based on time
                t += Time.deltaTime;
                // Stops the cast early once the first target is dead, hiding the bolt before its
                // time runs out.
                if (target1.GetComponent<Character>().Data.CurrentHealth <= 0)
                {
                    _isRunning = false;
                    t = 0f;
                    Lightning.SetActive(false);
                }
            }
            else
            {
                _isRunning = false;
                t = 0;
                Lightning.SetActive(false);
            }
        }
    }
    public void Active(float ActiveTime,CharacterData.KindOfEnemy kindEnemy,float rateCastingAttack,float distanceAffect,float countAffect,float dameReductionAffect,
        GameObject thunderLightning,GameObject  Lightning,Transform target,float DelayTimeActive,float TimeFrozen,Transform target2)
    {
        // A null target leaves the timer off and schedules nothing.
        _isRunning = target != null;
        _activeTime = ActiveTime;
        _kindOfEnemy = kindEnemy;
        RateCastingAttack= rateCastingAttack;
        DistanceAffect = distanceAffect;
        DamageReductionAffect = dameReductionAffect;
        ThunderLightning = thunderLightning;
        CountAffect = countAffect;
        this.Lightning = Lightning;
        target1 = target;
        this.target2 = target2;
        if (target != null)
        {
           // Without an EndLightning on the target no damage is scheduled, though the timer still
           // runs and Update hides the bolt at the end.
           if(target.GetComponent<ThunderLightningSkillController>().EndLightning != null)
            {
                Lightning.GetComponent<LightningBoltPrefabScript>().Destination = target.GetComponent<ThunderLightningSkillController>().EndLightning;
                try
                {
                    // Timeline from the call: the bolt shows at DelayTimeActive, the first hit
                    // lands 0.25 s later, and the second hit lands another 0.15 s after that.
                    MEC.Timing.CallDelayed(DelayTimeActive, () =>
                    {
                        // A cast that Update has already ended keeps its bolt hidden.
                        if (_isRunning)
                        {
                            this.Lightning.SetActive(true);
                        }

                        MEC.Timing.CallDelayed(.25f, () =>
                        {
                            // The first hit, the freeze and the chain are skipped if the target
                            // has already died. A second target is hit without a health check and
                            // frozen only if it survives.
                            if (target.GetComponent<Character>().Data.CurrentHealth > 0)
                            {
                                // Damage is the caster's full AttackDamge, truncated to int.
                                target.GetComponent<Health>().Damage((int)GetComponent<Character>().Data.AttackDamge, _kindOfEnemy, null);
                                if (target2 != null)
                                {
                                    if(target.GetComponent<Character>().Data.CurrentHealth > 0)
                                    {

                                        target.GetComponent<FrozenControllerCharacter>().Active(TimeFrozen);
                                        GameObject go = Instantiate(ThunderLightning, Vector3.zero, Quaternion.identity);
                                        go.transform.SetParent(target, false);
                                        go.GetComponent<LightningBoltPrefabScript>().Source = target.GetComponent<ThunderLightningSkillController>().EndLightning;
                                        go.GetComponent<LightningBoltPrefabScript>().Destination = target2.GetComponent<ThunderLightningSkillController>().EndLightning;
                                        // The two 0.25 s terms cancel, so the chain bolt lives
                                        // ActiveTime minus DelayTimeActive after it appears: 2 s
                                        // and 0.5 s give 1.5 s.
                                        MEC.Timing.CallDelayed(_activeTime - .25f - DelayTimeActive + .25f, () =>
                                        {
                                            Destroy(go);
                                        });

                                        MEC.Timing.CallDelayed(.15f, () =>
                                        {
                                            if (target2 != null)
                                            {
                                                // The second hit is reduced by DamageReductionAffect
                                                // percent: 100 damage with 30 gives 70.
                                                target2.GetComponent<Health>().Damage(
                                                           (int)(GetComponent<Character>().Data.AttackDamge* (1- DamageReductionAffect/100)),
                                                           _kindOfEnemy, null);
                                                if(target2.GetComponent<Character>().Data.CurrentHealth > 0)
                                                {
                                                    target2.GetComponent<FrozenControllerCharacter>().Active(TimeFrozen);
                                                }
                                            }
                                        });
                                    }
                                }
                            }
                        });
                    });


                }
                catch (Exception e)
                {

                }
            }
        }

       


        root = Root;

    }


}
