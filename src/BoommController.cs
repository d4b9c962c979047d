/*
 * Drives a thrown bomb that explodes on landing. setup must run first to supply the lanes, side,
 * damage, effect point and blast width. When the bomb's trigger meets a "Wall" collider, it widens
 * its box, shows the explosion, hides its own visuals and schedules its destruction 0.4 s later.
 * Update then damages every opposing unit inside the widened box once.
 */
using MEC;
using System.Collections.Generic;
using UnityEngine;
public class BoommController : MonoBehaviour
{
     public GameObject EffectBom;
    [HideInInspector] public List<string> targetLand;

    public CharacterData.KindOfEnemy kindOfEnemy;

    public float Damage;

    public float ActiveTime;

    /// <summary>
    /// World point where the explosion effect is spawned; the damage area itself is centred on the
    /// bomb.
    /// </summary>
    [HideInInspector] public Vector3 target;

    private List<Transform> touchedOpponents = new List<Transform>();

    /// <summary>
    /// Multiplier applied to the collider width on landing, not a distance.
    /// </summary>
    private float RangeAttack;

    private bool _isRuning;

    private float _time;

    private float TimeAttack;

    public AudioClip clip;

    /// <summary>
    /// Assigned on landing, at the same moment _isRuning is set, so Update only reads it once it
    /// exists.
    /// </summary>
    BoxCollider2D Box;

    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == StaticDatagame.BoxAttackTag ||
            collider.gameObject.tag == "Spell")
        {
            return;
        }
        if (collider.gameObject.tag == "Wall")
        {
            _isRuning = true;
            Box = GetComponent<BoxCollider2D>();
            // Example: a box 1.5 wide with RangeAttack 3 becomes 4.5 wide; the height is
            // unchanged.
            Box.size = new Vector2(Box.size.x *RangeAttack, Box.size.y);
            GetComponent<Rigidbody2D>().gravityScale /= 2;
            if (EffectBom != null)
            {
                if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                {
                    var go = Instantiate(EffectBom, target, Quaternion.identity);
                    // The effect lifetime uses the serialized ActiveTime, not the TimeAttack value
                    // passed to setup.
                    Timing.CallDelayed(ActiveTime - 0.1f, () => { Destroy(go); });
                }
                else
                {
                    var go = Instantiate(EffectBom, target, Quaternion.Euler(0f, 180f, 0f));
                    Timing.CallDelayed(ActiveTime - 0.1f, () => { Destroy(go); });
                }
            }
            transform.gameObject.transform.GetChild(0).gameObject.SetActive(false);
            gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0); //chay het hieu ung moi xoa particle
            Timing.CallDelayed(0.4f, () => { Destroy(gameObject); });
        }

        // A wall collider also reaches this point and stops here when it carries no Character.
        if (!collider.gameObject.GetComponent<Character>())
        {
            return;
        }
        if (kindOfEnemy ==
            collider.gameObject.GetComponent<Character>().Data.KindofEnemy)
        {
            return;
        }
        // Opposing characters that touch the bomb are recorded in touchedOpponents once each.
        if (!touchedOpponents.Contains(collider.gameObject.transform))
        {
            touchedOpponents.Add(collider.gameObject.transform);
        }
    }

    public void setup(List<string> _targetLand, CharacterData.KindOfEnemy _kindOfEnemy, float _damage, Vector3 _target,
        float rangeAttack,float timeAttack)
    {
        targetLand = _targetLand;
        kindOfEnemy = _kindOfEnemy;
        Damage = _damage;
        target = _target;

        RangeAttack = rangeAttack;
        TimeAttack = timeAttack;
    }

    private void Update()
    {
        if (_isRuning)
        {

            if (clip != null)
            {
                Singleton<SoundManager>.Instance.PlaySound(clip, transform.position);
                // One bang per landing, however often the pass below retries.
                clip = null;
            }
            
            List<Transform> targetList = GetListTarGet(kindOfEnemy, Box.size);
            // With no target the pass stays armed. It retries every frame until something is in
            // reach or the bomb is destroyed 0.4 s after landing.
            if (targetList.Count == 0)
            {
                return;
            }
            foreach (var chaTarget in targetList)
            {
                chaTarget.gameObject.GetComponent<Health>().Damage((int) Damage, kindOfEnemy, null ,false);
                
            }
            // Clearing the flag after the first non-empty pass means each unit found is hit once
            // per landing.
            _isRuning = false;
         
        }
    }

    /// <summary>
    /// Searches the opposite side's lanes named in targetLand, testing each unit against the bomb's
    /// own position rather than target.
    /// </summary>
    protected virtual List<Transform> GetListTarGet(CharacterData.KindOfEnemy kindOfEnemy, Vector2 size)
    {
        List<Transform> targetList = new List<Transform>();
        Vector2 position = transform.position;
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (string item in targetLand)
            {
                foreach (Transform unit in Gamemanager.Instance.EnemyDataPosition[item])
                {
                    if (IsTouch(position, unit.position, size))
                    {
                        targetList.Add(unit);
                    }
                }
            }
            return targetList;
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (string item in targetLand)
            {
                foreach (Transform unit in Gamemanager.Instance.PlayerDataPosition[item])
                {
                    if (IsTouch(position, unit.position, size))
                    {
                        targetList.Add(unit);
                    }
                }
            }
            return targetList;
        }

        return targetList;
    }

    protected bool IsTouch(Vector2 position, Vector2 target, Vector2 size)
    {
        // Each axis compares the offset with the full size, so the area reaches size.x to either
        // side with exclusive edges: with size (4.5, 1), a unit 4 across and 0.5 up is hit, while
        // one exactly 4.5 across is not.
        if (Mathf.Abs(target.x - position.x) < size.x && Mathf.Abs(target.y - position.y) < size.y)
            return true;
        return false;
    }
}
