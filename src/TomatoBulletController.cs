/*
 * Launches a tomato projectile in an arc and, when it touches a character from the other side,
 * spawns a splash object just above it. Fire sets the lifetime from the range and horizontal
 * force, then pushes the rigidbody left or right. The splash is destroyed after a delay taken from
 * this bullet's own animation.
 */
using UnityEngine;
using MEC;

public class TomatoBulletController : BulletController
{
    public float RangeAttack;
    public Vector2 Force;
    public GameObject BangTomato;

    public override void Fire(CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindOfEnemy, Transform root, Vector3 target, bool isFlyFire = false, Transform transformTarget = null)
    {
        // Example: RangeAttack 10 and Force.x 5 give _time = 4. The base call always receives
        // false and null, whatever values were passed in.
        _time = RangeAttack / Force.x * 2;
        base.Fire(direction, kindOfEnemy, root, target, false, null);
        if (direction == CharacterData.MovingDirection.Left)
        {
            _rid.AddForce(Force);
        }
        else
        {
            // Right (toward -x) mirrors only the horizontal push, so the arc keeps the same height.
            _rid.AddForce(new Vector2(-Force.x, Force.y));
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Contacts are ignored for attack boxes, arrows, DamageOnTouch objects, non-characters,
        // and characters of the bullet's own KindOfEnemy.
        if (collision.gameObject.tag == StaticDatagame.BoxAttackTag)
        {
            return;
        }
        if (collision.GetComponent<DamageOnTouch>() || collision.gameObject.tag == "Arrow")
        {
            return;
        }
        if (collision.GetComponent<DamageOnTouch>())
        {
            return;
        }
        if (!collision.GetComponent<Character>())
        {
            return;
        }
        if (collision.GetComponent<Character>().Data.KindofEnemy == KindOfEnemy)
        {
            return;
        }
        // The splash appears 2 units above the bullet, at z = 0.
        GameObject go = Instantiate(BangTomato, new Vector3(transform.position.x, transform.position.y + 2, 0), Quaternion.identity);
        go.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "animation";
        // The delay is the first animation's duration divided by timeScale, read from this
        // bullet's skeleton rather than the splash's.
        Timing.CallDelayed(GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).animations.Items[0].duration / GetComponent<Spine.Unity.SkeletonAnimation>().timeScale, 
        () =>
        {
            Destroy(go);
        });
    }
}
