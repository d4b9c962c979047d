/*
 * Shows one enemy's skeleton at a fixed spot and plays its attack animation briefly before
 * returning it to Idle. PreviewEnemy activates the enemy at array slot enemyId - 1 and positions
 * it. It also records the id, so DisActive can later hide the same enemy, and then calls
 * FirtViewAttack. FirtViewAttack looks the attack up in the enemy's AnimationController name list,
 * switches to it, and schedules a switch back to "Idle" after the duration stored at the same
 * index.
 */
using NaughtyAttributes;
using Spine.Unity;
using UnityEngine;

public class EnemyPreview : MonoBehaviour
{
    public SkeletonAnimation[] EnemyArray;
    public Transform Position;
    public bool IsFixHeight;
    /// <summary>
    /// NaughtyAttributes shows HeightFix in the inspector only while HasFixHeight returns true.
    /// </summary>
    [ShowIf("HasFixHeight")]
    public float HeightFix;

    private int _lastEnemyIdView = -5;
  private   bool HasFixHeight()
    {
        return IsFixHeight;
    }

    public void PreviewEnemy( int enemyId)
    {
   
        _lastEnemyIdView = enemyId;
        EnemyArray[enemyId -1].gameObject.SetActive(true);
        // The new position takes x from Position, uses HeightFix as y, and sets z to 0.
        EnemyArray[enemyId - 1].transform.position = new Vector3(Position.position.x,HeightFix,0) ;
        FirtViewAttack(enemyId);
    }

    public void DisActive()
    {
         EnemyArray[_lastEnemyIdView - 1].gameObject.SetActive(false);
    }

    public void FirtViewAttack(int enemyId,string attackName = "Attack" )
    {
        // Enemy ids listed in SpellCardCollection and id 19 get no attack preview and keep their
        // current animation.
        if(UltiGenerics.ExistIdInList(enemyId, StaticDatagame.SpellCardCollection) || enemyId == 19)
        {
            return;
        }
        var animationController = EnemyArray[enemyId - 1].GetComponent<AnimationController>();
        var skeletonAnimation = animationController.GetComponent<SkeletonAnimation>();
        animationController.UpdateAnimationDuration();
        if(CheckExistAniamtion(enemyId,attackName) == true)
        {
            skeletonAnimation.loop = true;
            skeletonAnimation.AnimationName = attackName;
            // The Idle switch is delayed by the attack's stored duration. For names
            // {"Idle","Attack"} and durations {1.0, 0.8}, this is 0.8 seconds.
            MEC.Timing.CallDelayed(GetDurationAnimation(enemyId, attackName), () =>
            {
                skeletonAnimation.loop = true;
                skeletonAnimation.AnimationName = "Idle";
            });
        }
    }

    public bool CheckExistAniamtion(int enemyId, string nameAnimation)
    {
        foreach (var item in EnemyArray[enemyId - 1].GetComponent<AnimationController>().AnimationName)
        {
            if (item == nameAnimation) return true;
        }
        return false;
    }
    /// <summary>
    /// AnimationName and AnimationDuration are parallel arrays, so a matching name's index selects
    /// its duration. An unknown name returns 0.
    /// </summary>
    public float GetDurationAnimation(int enemyId, string AnimationName)
    {
        AnimationController animationController = EnemyArray[enemyId - 1].GetComponent<AnimationController>();
        for (int i = 0; i < animationController.AnimationName.Length; i++)
        {
            if (animationController.AnimationName[i] == AnimationName)
            {
                return animationController.AnimationDuration[i];
            }
        }
        return 0;
    }


}
