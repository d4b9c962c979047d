/*
 * Casts a delayed area strike. Active reads the level-scaled radius of spell 17, sizes the magic
 * circle and the hit box from it, queues a camera shake and schedules the object's removal after
 * the spell animation. Update waits until TimeStartAttack has passed, then, once only, deals the
 * caster's attack damage to each non-tower target the base class finds within the box size.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using Spine.Unity;
using MEC;

public class MetoerSpell : BaseSpell
{
    public float TimeStartAttack;

    public float BoxSizeOverload;

    public GameObject CircleMagicLockThunder;

    /// <summary>
    /// Divides the radius to get the circle scale, so a radius of 6 gives 1.5.
    /// </summary>
    private float CoefficientScale = 4f;

    [Header("Shake")]
    public float DelayTimeShakeCamera;

    [Header("")]
    public float CoefficientTimeEndAttack;

    private List<Transform> attach = new List<Transform>();
    private BoxCollider2D Box;
    private SkeletonAnimation _animation;
    private Run runable;
    CoroutineHandle CoHandle;
    private const int ID_ENEMY_METEORSPELL = 17;
    static System.Action atk;

    private void Awake()
    {
        _animation = GetComponent<SkeletonAnimation>();
    }

    public override void Active(Vector2 vec, CharacterData.KindOfEnemy kindOfEnemy)
    {
        base.Active(vec, kindOfEnemy);
        // Rows are indexed by caster level minus one; only Property1 is used here, as the radius.
        float _radius = Singleton<Gamemanager>.Instance.DataSpellCard[ID_ENEMY_METEORSPELL][_character.Data.EnemyLevel - 1].Property1;

        GameObject circle = Instantiate(CircleMagicLockThunder, transform);
        circle.transform.localScale = new Vector3(_radius / CoefficientScale, _radius / CoefficientScale, 1);
        circle.name = "MagicThunder";

        Box = GetComponent<BoxCollider2D>();
        // Width follows the radius times BoxSizeOverload, while the height keeps the prefab value.
        Box.size = new Vector2(_radius * BoxSizeOverload, Box.size.y);
        Box.enabled = false;

        PlayAnimationWithName();

        // Runs on its own timer, separate from the attack delay counted in Update.
        Timing.CallDelayed(DelayTimeShakeCamera, () =>
        {
            Camera.main.GetComponent<CameraShake>().ShakeCamera();
        });

        try
        {
            // Lifetime is the first animation's length divided by timeScale, times
            // CoefficientTimeEndAttack.
            CoHandle = Timing.CallDelayed(_animation.skeletonDataAsset.GetSkeletonData(true).Animations.Items[0].Duration / _animation.timeScale * CoefficientTimeEndAttack, () =>
            {
                if (gameObject != null)
                {
                    Destroy(gameObject);
                }
            });
        }
        catch (System.Exception)
        {

        }
    }
    /// <summary>
    /// Unlike the sunflower spell, this keeps only characters of a different kind from the caster.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == StaticDatagame.TowerTag || other.gameObject.tag == StaticDatagame.BoxAttackTag || other.gameObject.tag == "Spell")
        {
            return;
        }

        if (!other.gameObject.GetComponent<Character>())
        {
            return;
        }

        if (_character.Data.KindofEnemy == other.gameObject.GetComponent<Character>().Data.KindofEnemy)
        {
            return;
        }

        if (!attach.Contains(other.gameObject.transform))
        {
            attach.Add(other.gameObject.transform);
        }
    }
    private void Update()
    {
        if (_isRunning)
        {
            _time += Time.deltaTime;
            if (_time > TimeStartAttack)
            {
                _isRunning = false;
                Box.enabled = true;

                if (sound != null)
                {
                    SoundManager.Instance.PlaySound(sound, transform.position, false);
                }

                List<Transform> _targetAttack = GetListTarGet(_character.Data.KindofEnemy, Box.size);
                if (_targetAttack.Count == 0)
                {
                    return;
                }

                foreach (var target in _targetAttack)
                {
                    if (target.gameObject.tag != StaticDatagame.TowerTag)
                    {
                        // Damage is truncated to an int, so 12.7 becomes 12.
                        target.gameObject.GetComponent<Health>().Damage((int)_character.Data.AttackDamge, _character.Data.KindofEnemy);
                    }
                }
            }
        }
    }
    public void PlayAnimationWithName(string _nameAnim = "Spells")
    {
        _animation.AnimationName = _nameAnim;
    }
}
