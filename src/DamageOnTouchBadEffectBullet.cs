/*
 * Bullet damage that, after the normal hit, may also slow, poison or freeze what it strikes.
 * OnTriggerEnter2D ignores other damage dealers and passes every other collider to the base
 * Colliding. GetAttack finds the target's Health and makes the base OnCollideWithDamageable call.
 * It then skips every status effect when the player's level is below LevelRquiment, when the
 * target is a Character on the bullet's own side, or when the target is a tower. Otherwise each of
 * the three effects rolls on its own, so one hit can land none, some or all of them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using MEC;
using NaughtyAttributes;

public class DamageOnTouchBadEffectBullet : DamageOnTouch
{
    /// <summary>
    /// Seconds between the hit and the spawn of any effect visual; the status itself is started on
    /// the controller at the moment of the hit.
    /// </summary>
    [Header("State Bad")]
    public float DelayTimeShowEffectOnTarget;
    /// <summary>
    /// Duration handed to each status controller. Each visual is destroyed TimeActiveSkill - 0.1 s
    /// after it spawns. With a 0.5 s delay and a 3 s duration, a visual shows from 0.5 s to 3.4 s
    /// after the hit.
    /// </summary>
    public float TimeActiveSkill;
    public bool IsOverlapBoxWhenExplosion;

    [Header("Slow")]
    public bool IsSlowTarget;
    [Range(0f, 100f)]
    public float RateActiveSkillSlow;
    public GameObject EffectSlowInTarget;
    /// <summary>
    /// Passed with TimeActiveSkill to SlowSkillController.Active.
    /// </summary>
    [Range(0f, 100f)] public float PercentSpeedReduction;
    public Vector3 OffsetShowSlowEffect;

    [Header("Posion")]
    public bool IsPoisonTarget;
    [Range(0f, 100f)]
    public float RateActiveSkillPoison;
    public GameObject EffectPoisonInTarget;
    [Range(0f, 100f)]
    public float PercentDamagePoison;
    /// <summary>
    /// Passed as the last argument of PoisonSkillController.Active.
    /// </summary>
    public float TimeBetweenTwiceAttack;
    public Vector3 OffsetShowPoisonEffect;

    [Header("Frozen")]
    public bool IsFrozenTarget;
    [Range(0f, 100f)]
    public float RateActiveSkillFrozen;
    public GameObject EffectFrozenInTarget;
    /// <summary>
    /// Unlike the slow and poison offsets, this one is added to the target's position alone,
    /// without the HealthBar offset.
    /// </summary>
    public Vector3 OffsetShowFrozenEffect;

    [Header("Level Requiment To Unlock")]
    public IELevelRequiment LevelRquiment = IELevelRequiment.Level1;

    public override void OnTriggerEnter2D(Collider2D collider)
    {
        // Colliders that carry their own DamageOnTouch, such as other bullets or hit boxes, are
        // not hit.
        if (collider.gameObject.GetComponent<DamageOnTouch>())
        {
            return;
        }

        Colliding(collider);
    }

    protected override void GetAttack(Collider2D collider)
    {
        // Looking in the parents as well lets a collider on a child object still reach the unit's
        // Health.
        if (collider.GetComponent<Health>() == null)
        {
            _colliderHealth = collider.GetComponentInParent<Health>();
        }
        else
        {
            _colliderHealth = collider.GetComponent<Health>();
        }

        if (_colliderHealth != null)
        {
            // This call comes before the gates below, so a low player level, a same-side unit or a
            // tower still gets it; the gates only hold back the status effects.
            OnCollideWithDamageable(_colliderHealth);

            if (Singleton<Gamemanager>.Instance.UserData.LevelUserInfomation < (int)LevelRquiment)
            {
                return;
            }

            // The side comes from the bullet's BulletController, not from the Character field.
            if (collider.GetComponent<Character>() && collider.GetComponent<Character>().Data.KindofEnemy ==
                GetComponent<BulletController>().KindOfEnemy)
            {
                return;
            }

            if (collider.gameObject.tag == StaticDatagame.TowerTag)
            {
                return;
            }

            if (IsSlowTarget && UltiGenerics.RandomMinTwice(RateActiveSkillSlow))
            {
                // Only a unit with a SlowSkillController gets the slow or its visual.
                if (collider.GetComponent<SlowSkillController>())
                {
                    if (EffectSlowInTarget != null)
                    {
                        // Player bullets spawn the visual unrotated; all others turn it 180
                        // degrees about Y, which mirrors it horizontally.
                        if (GetComponent<BulletController>().KindOfEnemy.Equals(CharacterData.KindOfEnemy.Player))
                        {
                            Timing.CallDelayed(DelayTimeShowEffectOnTarget, () =>
                            {
                                GameObject _instanEffect =
                                    Instantiate(EffectSlowInTarget, collider.GetComponent<HealthBar>().HealthBarOffset + collider.transform.position + OffsetShowSlowEffect,
                                        Quaternion.identity);
                                // Passing true keeps the spawn position in world space while the
                                // visual follows the unit from then on.
                                _instanEffect.transform.SetParent(collider.transform, true);
                                _instanEffect.name = "Slow";
                                Timing.CallDelayed(TimeActiveSkill - 0.1f, () =>
                                {
                                    Destroy(_instanEffect);
                                });
                            });
                        }
                        else
                        {
                            Timing.CallDelayed(DelayTimeShowEffectOnTarget, () =>
                            {
                                GameObject _instanEffect =
                                    Instantiate(EffectSlowInTarget, collider.GetComponent<HealthBar>().HealthBarOffset + collider.transform.position + OffsetShowSlowEffect,
                                        Quaternion.Euler(0f, 180f, 0f));
                                _instanEffect.transform.SetParent(collider.transform, true);
                                _instanEffect.name = "Slow";
                                Timing.CallDelayed(TimeActiveSkill - 0.1f, () =>
                                {
                                    Destroy(_instanEffect);
                                });

                            });
                        }
                    }


                    // Runs at hit time, whether or not a visual is set or has spawned yet.
                    collider.GetComponent<SlowSkillController>().Active(PercentSpeedReduction, TimeActiveSkill);
                }
            }

            if (IsPoisonTarget && UltiGenerics.RandomMinTwice(RateActiveSkillPoison))
            {
                if (collider.GetComponent<PoisonSkillController>())
                {
                    // With a Character, the tick damage comes from that unit's attack damage and
                    // side. Without one, the bullet's DamageCaused and the BulletController side
                    // are used.
                    if (Character != null)
                    {
                        collider.GetComponent<PoisonSkillController>().Active(TimeActiveSkill, Character.Data.AttackDamge * (PercentDamagePoison / 100f), Character.Data.KindofEnemy, TimeBetweenTwiceAttack);
                    }
                    else
                    {
                        collider.GetComponent<PoisonSkillController>().Active(TimeActiveSkill, DamageCaused * (PercentDamagePoison / 100f), GetComponent<BulletController>().KindOfEnemy, TimeBetweenTwiceAttack);
                    }

                    if (EffectPoisonInTarget != null)
                    {
                        if (GetComponent<BulletController>().KindOfEnemy.Equals(CharacterData.KindOfEnemy.Player))
                        {
                            Timing.CallDelayed(DelayTimeShowEffectOnTarget, () =>
                            {
                                GameObject _instanEffect =
                                    Instantiate(EffectPoisonInTarget, collider.GetComponent<HealthBar>().HealthBarOffset + collider.transform.position + OffsetShowPoisonEffect,
                                        Quaternion.identity);
                                _instanEffect.transform.SetParent(collider.transform, true);
                                _instanEffect.name = "Poison";
                                Timing.CallDelayed(TimeActiveSkill - 0.1f, () =>
                                {
                                    Destroy(_instanEffect);
                                });
                            });
                        }
                        else
                        {
                            Timing.CallDelayed(DelayTimeShowEffectOnTarget, () =>
                            {
                                GameObject _instanEffect =
                                    Instantiate(EffectPoisonInTarget, collider.GetComponent<HealthBar>().HealthBarOffset + collider.transform.position + OffsetShowPoisonEffect,
                                        Quaternion.Euler(0f, 180f, 0f));
                                _instanEffect.transform.SetParent(collider.transform, true);
                                _instanEffect.name = "Poison";

                                Timing.CallDelayed(TimeActiveSkill - 0.1f, () =>
                                {
                                    Destroy(_instanEffect);
                                });
                            });
                        }
                    }
                }
            }

            if (IsFrozenTarget && UltiGenerics.RandomMinTwice(RateActiveSkillFrozen))
            {
                if (collider.GetComponent<FrozenControllerCharacter>())
                {
                    // A child named "frozen" is the visual spawned below, so a unit already
                    // showing it gets no second one. The freeze itself is still started at the end
                    // of this branch.
                    if (EffectFrozenInTarget != null && !collider.transform.Find("frozen"))
                    {
                        if (GetComponent<BulletController>().KindOfEnemy.Equals(CharacterData.KindOfEnemy.Player))
                        {
                            Timing.CallDelayed(DelayTimeShowEffectOnTarget, () =>
                            {
                                GameObject _instanEffect =
                                    Instantiate(EffectFrozenInTarget, collider.transform.position + OffsetShowFrozenEffect,
                                        Quaternion.identity);
                                _instanEffect.transform.SetParent(collider.transform, true);
                                _instanEffect.name = "frozen";
                                Timing.CallDelayed(TimeActiveSkill - 0.1f, () =>
                                {
                                    Destroy(_instanEffect);
                                });
                            });
                        }
                        else
                        {
                            Timing.CallDelayed(DelayTimeShowEffectOnTarget, () =>
                            {
                                GameObject _instanEffect =
                                    Instantiate(EffectFrozenInTarget, collider.transform.position + OffsetShowFrozenEffect,
                                        Quaternion.Euler(0f, 180f, 0f));
                                _instanEffect.transform.SetParent(collider.transform, true);
                                _instanEffect.name = "frozen";
                                Timing.CallDelayed(TimeActiveSkill - 0.1f, () =>
                                {
                                    Destroy(_instanEffect);
                                });
                            });
                        }
                    }


                    // The frozen controller takes only the duration.
                    collider.GetComponent<FrozenControllerCharacter>().Active(TimeActiveSkill);
                }
            }
        }
    }
}
