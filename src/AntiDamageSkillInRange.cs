/*
 * Configures a range-based anti-damage skill. Its target search gathers opposing units within
 * GetTargetListRange across the listed lanes, and CaculateDamageAnti turns the root character's
 * attack into a reduced damage figure.
 */
using MEC;
using System.Collections.Generic;
using UnityEngine;
public class AntiDamageSkillInRange : SkillBaseController
{
    [Header("Setting")]
    public float MinLengthtoActive;
    public Vector3 OffsetNotActive;

    [Range(0,100)] public float AntiRateActive; //ti le anti dame

    [Tooltip("% dame anti")]
    [Range(0, 100)] public float DamageReduction;
	
    public float ActiveTime;

    public float DelayTimeActiveEffect;

    public Character root;

    private float damage;


    public Color _colorDamage = Color.red;
    

    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        

    }
    

    /// <summary>
    /// Player-side callers search EnemyDataPosition and Enemy-side callers search
    /// PlayerDataPosition, one lane name per entry of target; any other side gets an empty list.
    /// </summary>
    protected override List<Transform> GetListTarGet(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> targetList = new List<Transform>();

        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (string item in target)
            {
                foreach (Transform go in Gamemanager.Instance.EnemyDataPosition[item])
                {
                    
                    // The boundary is inclusive: a unit whose Value equals GetTargetListRange is
                    // kept.
                    if (Value(go.position, transform.position ) <= GetTargetListRange)
                    {
                        targetList.Add(go);
                    }
                }
            }
            return targetList;
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (string item in target)
            {

                foreach (Transform go in Gamemanager.Instance.PlayerDataPosition[item])
                {
                    if ( Value(go.position, transform.position) <= GetTargetListRange)
                    {
                        targetList.Add(go);
                    }
                }
            }
            return targetList;
        }

       
        return targetList;

        
    }


    /// <summary>
    /// Example: AttackDamge 80 with DamageReduction 25 gives 80 × 0.75 = 60; fractional results are
    /// truncated by the int cast.
    /// </summary>
    private int CaculateDamageAnti()
    {
        return (int)(root.Data.AttackDamge * (1- DamageReduction / 100f));
    }
}
