/*
 * Damage for a hit box that keeps striking whatever stays inside it. Start binds the owning
 * Character. OnTriggerStay2D allows one delayed hit to be pending at a time and lands it
 * TimeBetweenAttackContinuous seconds later, cut by QuantityDecreases; OnTriggerExit2D cancels the
 * pending hit. A unit deals its attack damage raised by a one-time bonus, and on a foe may shorten
 * the matching card's cooldown. Without a Character, the object acts as a bullet that destroys
 * itself on a foe.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;
using MEC;
using NaughtyAttributes;

public class DamageOnTouchContinuous : DamageOnTouch
{
    /// <summary>
    /// Delay in seconds before each repeated hit while a collider stays inside.
    /// </summary>
    public float TimeBetweenAttackContinuous;

    /// <summary>
    /// Percent cut applied to every repeated hit.
    /// </summary>
    [Range(0, 100)]
    public float QuantityDecreases;

    public bool IsHasEffectReduceCooldown;
    [ShowIf("IsHasEffectReduceCooldown")]
    public float TimeReduceCooldownPerAtacckCoutinous;

    /// <summary>
    /// True while a hit is pending. One flag serves all colliders, so only one repeated hit is
    /// pending at any time.
    /// </summary>
    private bool IsEndContinuous = false;
    private Run Runable;
    private CoroutineHandle CoHandle;


    private void Start()
    {
        // Tries the parents first, then this object.
        if (GetComponentInParent<Character>() != null)
        {
            Character = GetComponentInParent<Character>();
        }
        else
        {
            Character = GetComponent<Character>();
        }

        IsAttacked = false;
    }

    public override void OnTriggerStay2D(Collider2D collider)
    {
        // As in OnTriggerEnter2D and Colliding, a hit box or bullet and a teammate staying in the
        // box take no repeat hits.
        if (collider.gameObject.GetComponent<DamageOnTouch>() || Character != null && collider.GetComponent<Character>() != null && collider.GetComponent<Character>().Data.KindofEnemy == Character.Data.KindofEnemy)
        {
            return;
        }
        if (!IsEndContinuous)
        {
            // Set before scheduling, so further stay calls during the wait return at once.
            IsEndContinuous = true;

            // Passing gameObject ties the delayed call to this object.
            CoHandle = Timing.CallDelayed(TimeBetweenAttackContinuous, () =>
            {
                // If the collider is gone by then, no hit lands and the flag stays set until an
                // exit clears it.
                if (collider != null)
                {
                    IsEndContinuous = false;
                    GetAttack(collider, false);
                }
            }, gameObject);

        }
    }

    /// <summary>
    /// Any collider leaving clears the flag and cancels the pending hit, even while others remain
    /// inside.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        IsEndContinuous = false;
        Timing.KillCoroutines(CoHandle);
    }


    /// <summary>
    /// isFullDamage true gives full damage through the override. false applies the QuantityDecreases
    /// reduction.
    /// </summary>
    private void GetAttack(Collider2D collider,bool isFullDamage = true)
        {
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
                if (isFullDamage)
                {
                    OnCollideWithDamageable(_colliderHealth);
                }
                else
                {
                    OnCollideWithDamageable(_colliderHealth, QuantityDecreases);
                }
            }
        }

        /// <summary>
        /// With a Character, damage is AttackDamge * (1 + bonus): 100 with a bonus of 0.5 deals
        /// 150.
        /// </summary>
        protected override void OnCollideWithDamageable(Health health)
        {
            // damage
            if (Character != null)
            {
                //Tiến hành gây sát thương cho đối phương
                health.Damage(
                    (int) (Character.Data.AttackDamge * (1 + Character.IncreaseAttackDamgePercent)),
                    Character.Data.KindofEnemy, Character.GetComponent<Transform>(), false);

                // Clearing the bonus makes it apply to a single hit only.
                Character.IncreaseAttackDamgePercent = 0f;

                // Reads the target's Character to compare sides, so a target without one is not
                // handled here.
                if (IsHasEffectReduceCooldown && health.GetComponent<Character>().Data.KindofEnemy != Character.Data.KindofEnemy)
                {
                    ReduceCooldownCardInBattlle(Character.Data.IdEnemy, TimeReduceCooldownPerAtacckCoutinous);
                }
            }
            else
            {

                // Bullet path: DamageCaused with the BulletController's side and no source
                // transform.
                health.Damage(DamageCaused, GetComponent<BulletController>().KindOfEnemy, null, false);

                if (health.GetComponent<Character>().Data.KindofEnemy != GetComponent<BulletController>().KindOfEnemy)
                {
                    Destroy(gameObject);
                }
            }
        }

        /// <summary>
        /// Same as the override with a percent cut. Attack 100, bonus 0.5 and quantity 20 give 100
        /// * 1.5 * 0.8 = 120.
        /// </summary>
        private void OnCollideWithDamageable(Health health, float quantity)
        {
            // damage
            if (Character != null)
            {
                //Tiến hành gây sát thương cho đối phương
                health.Damage(
                    (int)(Character.Data.AttackDamge * (1 + Character.IncreaseAttackDamgePercent) * (1 - quantity / 100f)),
                    Character.Data.KindofEnemy, Character.GetComponent<Transform>(), false);

                Character.IncreaseAttackDamgePercent = 0f;

                if (IsHasEffectReduceCooldown && health.GetComponent<Character>().Data.KindofEnemy != Character.Data.KindofEnemy)
                {
                    ReduceCooldownCardInBattlle(Character.Data.IdEnemy, TimeReduceCooldownPerAtacckCoutinous);
                }
            }
            else
            {

                // The cast truncates, so DamageCaused 55 with a 50 cut deals 27.
                health.Damage((int)(DamageCaused * (1 - quantity / 100f)), GetComponent<BulletController>().KindOfEnemy, null, false);

                if (health.GetComponent<Character>().Data.KindofEnemy != GetComponent<BulletController>().KindOfEnemy)
                {
                    Destroy(gameObject);
                }
            }
        }

        private void ReduceCooldownCardInBattlle(int idEnemy, float timeReduce)
        {
            CountDownTimeController countDown = null;
            // The card buttons are read from the first child of MainGamePlay.
            EnemySixModeButtonController enemySixMode =
                Singleton<GuiLevelController>.Instance.MainGamePlay.transform.GetChild(0)
                    .GetComponent<EnemySixModeButtonController>();
            // The buttons are the player's cards: a foe, or a unit with no card there, cuts none.
            foreach (var item in enemySixMode._enemySixModeButtonClickControllerArray)
            {
                // If more than one button matches, the last one wins.
                if (item.IdEnemy == idEnemy && Character.Data.KindofEnemy == CharacterData.KindOfEnemy.Player)
                {
                    countDown = item._countDownTimeController;
                }
            }
            if (countDown == null)
            {
                return;
            }

            // Count is raised toward CountDownTime. With CountDownTime 10, Count 7 and timeReduce
            // 2, Count becomes 9.
            if (countDown.Count + timeReduce < countDown.CountDownTime)
            {
                countDown.Count += timeReduce;

                Character.GetComponent<DamageFloatingController>().CreateText("CD reduce", 40, Character.Data.KindofEnemy,
                    DamageFloatingController.StateDamage.HEALING);
            }
            else if (countDown.Count + timeReduce > countDown.CountDownTime)
            {
                // An overshoot sets Count 0.2 below CountDownTime, so this method never sets it to
                // CountDownTime itself. A sum exactly equal to CountDownTime matches neither
                // branch, leaving Count as it is with no text shown.
                countDown.Count = countDown.CountDownTime - 0.2f;
                Character.GetComponent<DamageFloatingController>().CreateText("CD reduce", 40, Character.Data.KindofEnemy,
                    DamageFloatingController.StateDamage.HEALING);
            }
        }
    }
