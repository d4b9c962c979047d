/*
 * Spawns helper units over a short window when the skill fires, either beside this unit or at its
 * side's start point, and shows a timed effect. Active gates each call with the counter t and a
 * RateActiveSkill roll, then starts a new ListNecromancer. It then calls SpawnNecromacer, which
 * asks Gamemanager for a helper each period and records it.
 */
using MEC;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NecromancerSkillInTarget : SkillBaseController
{
    public enum PositionSpawnNecromancer
    {
        CurentPosition,
        Tower,
    }
    public enum TypeAttack
    {
        Immunity,
        Duration,
        Normal
    }
    public Vector3 OffsetNotActive;
    [Header("Setting")]
    [Range(0, 100)]
    public float RateActiveSkill;
    public float ActiveTime;
    public float DelayTimeActiveEffect;
    public Character root;
    public float TimeDelayBetweenTwiceSpawn;

    public PositionSpawnNecromancer positionSpawn;
    public List<Transform> ListNecromancer;
    public Vector3 offsetCreateNecromancer;
    public int idEnemyToloadData;
    public float CountSpawn = 1;
    public TypeAttack typeAttack = TypeAttack.Normal;
    private float damage;
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (ActiveSkillPercent == 0)
        {
            return;
        }
        // With an ActiveSkillPercent of 40 this is 2. A failed roll when t is 2 wraps t to 1 on
        // the next call, so the next chance comes two calls later.
        TimetoActiveSkill = (int)(100 / ActiveSkillPercent);
        t = t % TimetoActiveSkill + 1;
        if (t == TimetoActiveSkill && UltiGenerics.RandomMinTwice(RateActiveSkill))
        {
            t = 0;
            // The spawn lambdas read this field when they run, so helpers from an earlier
            // activation that is still spawning are added to this new list.
            ListNecromancer = new List<Transform>();
            switch (positionSpawn)
            {
                case PositionSpawnNecromancer.CurentPosition:
                    SpawnNecromacer(this.offsetCreateNecromancer);
                    break;
                // SpawnNecromacer spawns at the start point itself, startPoint, not beside this unit.
                case PositionSpawnNecromancer.Tower:
                    Vector3 startPoint;
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
                    {
                        startPoint = Singleton<Gamemanager>.Instance.StartPointEnemy;
                    }
                    else
                    {
                        startPoint = Singleton<Gamemanager>.Instance.StartPointPlayer;
                    }
                    SpawnNecromacer(startPoint);
                    break;
            }
            if (audioClip != null)
            {
                Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position, false);
            }
            // The effect is parented to this unit, named Necromancer, and destroyed ActiveTime -
            // 0.1 s after it appears; the Enemy side turns it 180 degrees about Y.
            if (SkillEffect != null)
            {
                if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                {
                    Timing.CallDelayed(DelayTimeActiveEffect, () =>
                    {
                        GameObject go = Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.identity);
                        go.transform.SetParent(transform, true);
                        go.name = "Necromancer";
                        Timing.CallDelayed(ActiveTime - 0.1f, () =>
                        {
                            Destroy(go);
                        });
                    });
                }
                else
                {
                    Timing.CallDelayed(DelayTimeActiveEffect, () =>
                    {
                        GameObject go = Instantiate(SkillEffect, OffSetVector + transform.position, Quaternion.Euler(0, 180, 0));
                        go.transform.SetParent(transform, true);
                        go.name = "Necromancer";
                        Timing.CallDelayed(ActiveTime - 0.1f, () =>
                        {
                            Destroy(go);
                        });
                    });
                }

            }
        }
    }

    /// <summary>
    /// Each call starts its own periodic spawner and stops none started earlier.
    /// </summary>
    public void SpawnNecromacer(Vector3 _offset)
    {
        // Spawns run every TimeDelayBetweenTwiceSpawn within a window of that delay times
        // CountSpawn; 1.5 s and 2 give a 3 s window.
        Timing.CallPeriodically(_offset, TimeDelayBetweenTwiceSpawn * CountSpawn, TimeDelayBetweenTwiceSpawn, (state) =>
        {
            // Helpers take the root's level, direction and side. Beside this unit, _offset is added
            // to its position; at the start point, _offset is that point.
            Transform helper = Singleton<Gamemanager>.Instance.CreateGameObjectNecromancer((positionSpawn == PositionSpawnNecromancer.Tower ? Vector3.zero : transform.position) + _offset, idEnemyToloadData, root.Data.EnemyLevel, root.Data.Direction, root.Data.KindofEnemy);
            // The helper prefab must carry NecromancerSkillController.
            helper.GetComponent<NecromancerSkillController>().InitData(typeAttack);
            ListNecromancer.Add(helper.transform);
        });
    }


}
