/*
 * After DelayActiveTime from Start, gives a unit a chance to turn into a copy of a unit from the
 * opposing ground list. Active sets per-rarity level caps from the root's level. If the random
 * check passes, it plays sound and effect and then either kills the unit, when the opposing list
 * holds one entry or none, or hides it and has CharacterCoppyController show the picked character
 * at its old spot. The copy's transform then replaces this unit in its side's ground list, and
 * this object stays with its components off until the copy's callback destroys it.
 */
using System;
using MEC;
using UnityEngine;

public class TransformSideCoppyController : MonoBehaviour
{
    public GameObject Effect;
    public Vector3 OffSetVector;
    public float DelayTimeActiveEffect;
    public AudioClip audioClip;
    [Range(0, 100)]
    public float RateActive;
    public
    float ActiveTime, DelayActiveTime;
    public Character Root;
    public CharacterCoppyController CharacterCoppy;
    [Header("Level Requiment To Unlock")]
    public IELevelRequiment LevelRquiment1 = IELevelRequiment.Level1;
    public IELevelRequiment LevelRquiment2 = IELevelRequiment.Level6;
    public IELevelRequiment LevelRquiment3 = IELevelRequiment.Level8;
    public IELevelRequiment LevelRquiment4 = IELevelRequiment.Level12;
    /// <summary>
    /// Caps on the copy's level per rarity are handed to CharacterCoppyController; Active
    /// overwrites them by tier.
    /// </summary>
    public int LimitLevelCoppyCardCommon = 4;
    public int LimitLevelCoppyCardRare = 2;
    public int LimitLevelCoppyCardEpic = 2;
    public int LimitLevelCoppyCardLegenady = 1;
    void Start()
    {
        Timing.CallDelayed(DelayActiveTime, () =>
        {
            Active(Root.Data.KindofEnemy);
        });
    }
    public void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (Root.Data.EnemyLevel < (int)LevelRquiment1)
        {
            return;
        }
        // The tier checks run in order and each one overwrites the last, so the highest tier
        // reached wins. A level meeting requirements 2 and 3 but not 4 ends with 8, 6, 4 and 2.
        // Below requirement 2 the inspector values stay, which are 4, 2, 2 and 1 by default. The
        // fields keep the new values after the call.
        if (Root.Data.EnemyLevel >= (int)LevelRquiment2)
        {
            LimitLevelCoppyCardCommon = 6;
            LimitLevelCoppyCardRare = 4;
            LimitLevelCoppyCardEpic = 2;
            LimitLevelCoppyCardLegenady = 1;
        }
        if (Root.Data.EnemyLevel >= (int)LevelRquiment3)
        {
            LimitLevelCoppyCardCommon = 8;
            LimitLevelCoppyCardRare = 6;
            LimitLevelCoppyCardEpic = 4;
            LimitLevelCoppyCardLegenady = 2;
        }
        if (Root.Data.EnemyLevel >= (int)LevelRquiment4)
        {
            LimitLevelCoppyCardCommon = 12;
            LimitLevelCoppyCardRare = 8;
            LimitLevelCoppyCardEpic = 5;
            LimitLevelCoppyCardLegenady = 4;
        }
        if (UltiGenerics.RandomMinTwice(RateActive))
        {
            if (audioClip != null)
            {
                Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);
            }
            if (Effect != null)
            {
                if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                {
                    try
                    {
                        Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {
                            GameObject go = Instantiate(Effect, transform.position + OffSetVector, Quaternion.identity);
                            go.transform.SetParent(transform, true);
                            // The effect is parented to this unit and destroyed 0.1 s short of
                            // ActiveTime after it appears, so ActiveTime 2 gives 1.9 s.
                            Timing.CallDelayed(ActiveTime - 0.1f, () =>
                            {
                                Destroy(go);

                            });
                        });
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    try
                    {
                        Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {
                            GameObject go = Instantiate(Effect, transform.position + OffSetVector, Quaternion.Euler(0, 0, 0));
                            go.transform.SetParent(transform, true);
                            Timing.CallDelayed(ActiveTime - 0.1f, () =>
                            {
                                Destroy(go);

                            });
                        });
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            if (Root.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
            {
                // When the opposing ground list holds one entry or none, no copy is made: this
                // unit leaves its own list, plays Dead and is destroyed after that animation's
                // duration.
                if (Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName].Count <= 1)
                {
                    Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName].Remove(transform);
                    GetComponent<AnimationController>().PlayAnimationWithName("Dead");
                    Timing.CallDelayed(Gamemanager.Instance.GetDurationAnimation("Dead", GetComponent<AnimationController>()), () =>
                    {
                        Destroy(gameObject);
                    });
                }
                else
                {
                    // The second child and the health bar are hidden, and the unit is moved to the
                    // world origin after its local position is saved for the copy.
                    transform.GetChild(1).gameObject.SetActive(false);
                    GetComponent<HealthBar>().HideHeathBar();
                    Vector3 savedPosition = transform.localPosition;
                    transform.position = new Vector3(0, 0, 0);
                    Transform copied = UltiGenerics.GetRandomItemInListExcept(Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName], StaticDatagame.TowerTag);
                    // The copy takes the picked unit's IdEnemy but this unit's level, the caps
                    // above, the right-facing direction and the Enemy side. CallbackAction is
                    // attached to the copy's ActionCallbackOnDestroy action.
                    CharacterCoppy.CoppyCharacter(savedPosition, copied.GetComponent<Character>().Data.IdEnemy,
                     Root.Data.EnemyLevel,
                     LimitLevelCoppyCardCommon,
                     LimitLevelCoppyCardRare,
                     LimitLevelCoppyCardEpic,
                     LimitLevelCoppyCardLegenady,
                     CharacterData.MovingDirection.Right,
                    CharacterData.KindOfEnemy.Enemy, CallbackAction);
                    Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName].Remove(transform);
                    // After CoppyCharacter, the active copy is the one just shown, so its
                    // transform replaces this unit in the enemy ground list.
                    Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName].Add(CharacterCoppy.GetIDCharacterActive());
                    // This object is kept, with colliders, renderers and behaviours off, until the
                    // copy's callback destroys it.
                    SetComponentsEnabled(false);
                }
            }
            else
            {
                if (Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName].Count <= 1)
                {
                    Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName].Remove(transform);
                    GetComponent<AnimationController>().PlayAnimationWithName("Dead");
                    Timing.CallDelayed(Gamemanager.Instance.GetDurationAnimation("Dead", GetComponent<AnimationController>()), () =>
                    {
                        Destroy(gameObject);
                    });
                }
                else
                {
                    transform.GetChild(1).gameObject.SetActive(false);
                    GetComponent<HealthBar>().HideHeathBar();
                    Vector3 savedPosition = transform.localPosition;
                    transform.position = new Vector3(0, 0, 0);
                    Transform copied = UltiGenerics.GetRandomItemInListExcept(Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName], StaticDatagame.TowerTag);
                    // This mirrors the Enemy branch for a Player root: the copy faces left, joins
                    // the Player side and replaces this unit in the player ground list.
                    CharacterCoppy.CoppyCharacter(savedPosition, copied.GetComponent<Character>().Data.IdEnemy,
                     Root.Data.EnemyLevel,
                     LimitLevelCoppyCardCommon,
                     LimitLevelCoppyCardRare,
                     LimitLevelCoppyCardEpic,
                     LimitLevelCoppyCardLegenady,
                     CharacterData.MovingDirection.Left,
                     CharacterData.KindOfEnemy.Player, CallbackAction);
                    Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName].Remove(transform);
                    Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName].Add(CharacterCoppy.GetIDCharacterActive());
                    SetComponentsEnabled(false);
                }
            }
        }
    }
    private void SetComponentsEnabled(bool value)
    {
        // 3D colliders and renderers are not Behaviours, so they get their own branches; every
        // other Behaviour, including 2D colliders, is toggled last.
        var components = gameObject.GetComponents<Component>();
        foreach (var comp in components)
        {
            var col = comp as Collider;
            if (col)
                col.enabled = value;

            var ren = comp as Renderer;
            if (ren)
                ren.enabled = value;

            // This script is skipped, so it stays enabled while the rest of the object is switched
            // off.
            if (comp as TransformSideCoppyController)
                continue;

            var behaviour = comp as Behaviour;
            if (behaviour)
                behaviour.enabled = value;
        }
    }
    /// <summary>
    /// This is handed to the copy's ActionCallbackOnDestroy; when invoked, it destroys this hidden
    /// original.
    /// </summary>
    public void CallbackAction()
    {
        Destroy(gameObject);
    }
}
