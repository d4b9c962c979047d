/*
 * Spawns helper units beside a master character over a fixed window. A quarter second after Start,
 * it works out each summon's damage and health. These come either from the game manager's
 * per-enemy level table or from a percentage of the master's own stats, and it then starts
 * SummonCoroutinous. That routine schedules SummonElemental at a fixed period. Each run creates a
 * unit through the game manager, gives it the same Root and records it in the shared list, which
 * the one-at-a-time mode reads to skip spawning. OnDestroy stops the periodic schedule.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class SummonElementalSkillController : MonoBehaviour
{
    /// <summary>
    /// Added to this object's position to get the spawn point.
    /// </summary>
    public Vector3 OffsetSummon;
    public int IdEnemyElemental;
    public float TimeEachSummon;
    /// <summary>
    /// True reads summon stats from the level table; false scales the master's stats by the two
    /// percentages below.
    /// </summary>
    public bool UsingDataYourSide;
    [Header("Setting If Not Using Data Your Side")]
    [Range(0, 100)]
    public float PercentDamageOfMasterSummon;
    [Range(0, 100)]
    public float PercentHealthOfMasterSummon;
    /// <summary>
    /// When set, a summon is created only while the list of recorded summons is empty.
    /// </summary>
    public bool IsOnlyElementalLife;
    public Character Root;
    /// <summary>
    /// Nothing in this class removes entries; Elementals1 exposes the list to other code.
    /// </summary>
    List<Transform> Elementals = new List<Transform>();

    public List<Transform> Elementals1
    {
        get => Elementals;
        set => Elementals = value;
    }

    private MEC.CoroutineHandle handle;

    /// <summary>
    /// Length, in seconds, of the periodic summoning window.
    /// </summary>
    private float TotalTimeSimulator = 60f;
    // Start is called before the first frame update
    void Start()
    {
        MEC.Timing.CallDelayed(.25f, () =>
        {
            if (UsingDataYourSide)
            {
                // CancelWith ties the routine to this GameObject, so it ends with the object.
                // Table rows are indexed by level minus one, so level 1 reads row 0, and the
                // values are cast to int.
                handle = MEC.Timing.RunCoroutine(
                    SummonCoroutinous(IdEnemyElemental,
                        Root.Data.EnemyLevel,
                        (int)Gamemanager.Instance.DatalevelEnemy[IdEnemyElemental][Root.Data.EnemyLevel - 1].damage,
                        (int)Gamemanager.Instance.DatalevelEnemy[IdEnemyElemental][Root.Data.EnemyLevel - 1].health,
                        Root.Data.Direction, Root.Data.KindofEnemy).CancelWith(gameObject));

            }
            else
            {
                // Percentages are divided by 100 and truncated: 25% of 200 damage gives 50, and
                // 30% of 1000 health gives 300.
                handle = MEC.Timing.RunCoroutine(
                    SummonCoroutinous(IdEnemyElemental,
                        Root.Data.EnemyLevel,
                        (int)(Root.Data.AttackDamge * (PercentDamageOfMasterSummon / 100f)),
                        (int)(Root.Data.Health * (PercentHealthOfMasterSummon / 100f)),
                        Root.Data.Direction, Root.Data.KindofEnemy).CancelWith(gameObject));
            }
        });
    }

    IEnumerator<float> SummonCoroutinous(int idSummon, int level, int damage, int health, CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindOfEnemy)
    {
        // In one-at-a-time mode an immediate summon is made only if none is recorded. The yield
        // here only pauses for a frame, and the periodic schedule below is set up either way.
        if (IsOnlyElementalLife)
        {
            if (Elementals1.Count > 0)
            {
                yield return 0;
            }
            else
            {
                MEC.Timing.RunCoroutine(
                    SummonElemental(idSummon, level, damage, health, direction, kindOfEnemy).CancelWith(gameObject), "summonelemental");
            }
        }

        // Calls the summon every TimeEachSummon seconds during the 60-second window, so a 10 s
        // period gives a summon about every 10 s for a minute. The handle is kept so OnDestroy can
        // stop it.
        handleCoroutinos = MEC.Timing.CallPeriodically(TotalTimeSimulator, TimeEachSummon,() =>
        {
            MEC.Timing.RunCoroutine(
                SummonElemental(idSummon, level, damage, health, direction, kindOfEnemy).CancelWith(gameObject), "summonelemental");
        });

        yield return 0;
    }

    IEnumerator<float> SummonElemental(int idSummon, int level, int damage, int health, CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindOfEnemy)
    {
        Vector3 spawnPosition = Vector3.zero;
        // Player and Enemy both spawn at position plus OffsetSummon; any other kind leaves the
        // spawn point at the world origin.
        switch (Root.Data.KindofEnemy)
        {
            case CharacterData.KindOfEnemy.Player:
                spawnPosition = transform.position + OffsetSummon;
                break;
            case CharacterData.KindOfEnemy.Enemy:
                spawnPosition = transform.position + OffsetSummon;
                break;
        }
        // Periodic runs skip the check in SummonCoroutinous, so this check is what limits them in
        // one-at-a-time mode.
        if (IsOnlyElementalLife)
        {
            if (Elementals1.Count > 0)
            {
                yield return 0;
            }
            else
            {
                Transform elemental = Gamemanager.Instance.CreatGameObjectKageBushin(spawnPosition, idSummon, level, damage, health, direction, kindOfEnemy);
                // The new unit's controller gets the same master, so every summon shares Root.
                elemental.GetComponent<SubSummonElementalController>().Root = Root;
                Elementals1.Add(elemental);
            }
        }
        else
        {
            Transform elemental = Gamemanager.Instance.CreatGameObjectKageBushin(spawnPosition, idSummon, level, damage, health, direction, kindOfEnemy);
            elemental.GetComponent<SubSummonElementalController>().Root = Root;
            Elementals1.Add(elemental);
        }


        yield return 0;
    }
    MEC.CoroutineHandle handleCoroutinos;
    private void OnDestroy()
    {
        // Only the periodic schedule is killed here; the routines started with CancelWith end with
        // the GameObject.
        MEC.Timing.KillCoroutines(handleCoroutinos); 
    }
}
