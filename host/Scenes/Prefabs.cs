/*
 * Builds in code the battle's shared prefabs and the parts that units and towers have in common.
 * The shared effect, damage text and lightning objects are made once, on first use, and kept in
 * static fields. Bullets, the bomb, the thunder orb and spells come from factory methods that add
 * components through Add, set them in each setter, and finish with Serialize. Body and Hud give
 * units and towers their common components and a child order that other code reaches by index.
 * Serialize walks the finished object, so it must run after every component has been added and
 * set.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using DigitalRuby.ThunderAndLightning;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The battle's prefabs besides the units (UnitPrefabs.cs): effects, floating damage text, bullets,
    /// the suicide bomb, the thunder orb, spells, and the parts a unit and a tower share. The field
    /// ground is y = -5 (TeleportSkillController lands units there); a "Wall" lies under it.
    /// </summary>
    public static partial class Prefabs
    {
        /// <summary>
        /// Tower stands every tower at this height.
        /// </summary>
        public const float Ground = -5f;

        /// <summary>
        /// Backing fields for the cached assets. Each stays null until its property is first read,
        /// and every later caller then reuses the same object.
        /// </summary>
        private static GameObject effect, damageText, lightning;

        // ---- small makers ---------------------------------------------------------------------

        private static T Add<T>(GameObject go, Action<T> set = null) where T : Component
        {
            // The component is added before the setter runs, so a setter can reach its gameObject;
            // Tomato's setter adds a Rigidbody2D this way. With a null setter the component is
            // still added, left at its own defaults.
            var c = go.AddComponent<T>();
            set?.Invoke(c);
            return c;
        }

        public static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f, bool active = true)
        {
            GameObject go = Obj(name, parent.transform);
            // The position is local to the parent. For example, (0.6, 1.2) is that far from the
            // unit's pivot wherever the unit is placed.
            go.transform.localPosition = new Vector3(x, y, 0f);
            // An inactive child starts hidden and stays hidden in every instance until something
            // activates it.
            if (!active) go.SetActive(false);
            return go;
        }

        private static BoxCollider2D Box(GameObject go, float w, float h, float oy = 0f, bool trigger = true)
        {
            // Only a vertical offset is set, so the box stays centred on the object in x. It is a
            // trigger unless the caller passes false, as the bodies of units and towers do.
            return Add<BoxCollider2D>(go, b => { b.size = new Vector2(w, h); b.offset = new Vector2(0f, oy); b.isTrigger = trigger; });
        }

        private static SkeletonAnimation Skel(GameObject go, params string[] names)
        {
            // Only the skeleton data is set here; callers that need a starting animation set
            // AnimationName themselves.
            return Add<SkeletonAnimation>(go, s => s.skeletonDataAsset = Skeleton(names));
        }

        /// <summary>
        /// As Unity's serializer leaves a saved prefab or scene: no serialized array, list, string or
        /// [Serializable] object of the game's own components is null.
        /// </summary>
        public static void Serialize(GameObject root)
        {
            // Inactive children are included, so the hidden HealthBar, Shape and AttackBox get
            // their fields filled as well.
            foreach (MonoBehaviour c in root.GetComponentsInChildren<MonoBehaviour>(true))
                if (Own(c.GetType())) Defaults(c, 0);
        }

        /// <summary>
        /// Only types in the global namespace of the assembly that holds Character count. Unity,
        /// Spine, TextMeshPro and this host's Host types are never touched.
        /// </summary>
        private static bool Own(Type t) { return t.Namespace == null && t.Assembly == typeof(Character).Assembly; }

        private static void Defaults(object o, int depth)
        {
            // Climbs from the runtime type through its base types while they are still own types.
            // DeclaredOnly makes each level list just its own fields, so a private base field is
            // reached once, on its own level.
            for (Type t = o.GetType(); t != null && Own(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Skips readonly and [NonSerialized] fields, private fields without
                    // [SerializeField], and any field that already holds a value, so values set by
                    // the prefab setters survive. Value-type fields box to a non-null value and
                    // are never changed here.
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(o) != null) continue;
                    Type ft = f.FieldType;
                    // A string becomes empty, an array becomes a zero-length array of its element
                    // type, and a List<T> gets a new empty list.
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft.IsSerializable && depth < 2 && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                             && ft.GetConstructor(Type.EmptyTypes) != null && !typeof(IDictionary).IsAssignableFrom(ft))
                    {
                        // A nested [Serializable] object is created and filled one level deeper. A
                        // component's fields (depth 0) create objects filled at depth 1, and those
                        // create objects filled at depth 2, where only strings, arrays and lists
                        // are filled. This caps the chain at two nested objects and stops a type
                        // that holds its own type from recursing forever.
                        object v = Activator.CreateInstance(ft);
                        Defaults(v, depth + 1);
                        f.SetValue(o, v);
                    }
                }
        }

        // ---- shared assets --------------------------------------------------------------------

        /// <summary>A spine effect playing "animation", put away a second after it shows.</summary>
        public static GameObject Effect => effect ?? (effect = Scenes.Asset(() =>
        {
            // Built inside Scenes.Asset, which keeps EngineLoop.CreatingAssets true while this
            // runs. It restores the former value afterwards, even if building throws.
            GameObject e = Obj("Effect");
            Skel(e, "animation").AnimationName = "animation";
            // The effect gets a one-second lifetime. Every skill, bullet and spell below that
            // takes an effect reuses this one object.
            Add<ActiveEffect>(e, a => a.TimeEffectActive = 1f);
            return e;
        }));

        /// <summary>
        /// The GameObject is cached, but each read looks up its TextMeshPro again with
        /// GetComponent.
        /// </summary>
        public static TextMeshPro DamageText => (damageText ?? (damageText = Scenes.Asset(() => Obj("DamageText", null, typeof(TextMeshPro))))).GetComponent<TextMeshPro>();

        /// <summary>
        /// Card 9's ThunderLightningSkillInRange takes this as its ThunderLightning.
        /// </summary>
        private static GameObject Lightning => lightning ?? (lightning = Scenes.Asset(() => Obj("ThunderLightning", null, typeof(LightningBoltPrefabScript))));

        /// <summary>A bullet: its flight (a BulletController), its hit (a DamageOnTouch or MutaneOnTouch) and a small trigger.</summary>
        private static GameObject Bullet<TF, TH>(string name, Action<TF> fly = null, Action<TH> hit = null, string tag = "Untagged", float size = 0.4f)
            where TF : BulletController where TH : Component
        {
            GameObject b = Obj(name);
            // The tag defaults to "Untagged"; of the bullets below, only MutantArrow passes
            // "Arrow".
            b.tag = tag;
            Skel(b, "animation");
            // A null fly or hit setter still adds the TF or TH component, left at its defaults.
            Add(b, fly);
            Add(b, hit);
            Add<BulletIdentifier>(b);
            // A square trigger with sides of length size: 0.4 unless given, 3 for the ice crystal.
            Box(b, size, size);
            // Serialize runs last, so it sees the flight and hit components already set.
            Serialize(b);
            return b;
        }

        /// <summary>The bullet prefabs, by the name the unit table uses.</summary>
        private static System.Collections.Generic.Dictionary<string, GameObject> Bullets()
        {
            // No effect art on the target: it would be put there after a delay, by when a target hit while dying may be gone.
            Action<DamageOnTouchBadEffectBullet> bad = d =>
            {
                // FrostArrow takes these values as they are. FrostStone runs this first, then
                // raises all three rates to 100 and cuts TimeActiveSkill to 0.5.
                d.TimeActiveSkill = 1.5f;
                d.IsSlowTarget = true; d.RateActiveSkillSlow = 50f; d.PercentSpeedReduction = 40f;
                d.IsPoisonTarget = true; d.RateActiveSkillPoison = 30f; d.PercentDamagePoison = 20f; d.TimeBetweenTwiceAttack = 0.5f;
                d.IsFrozenTarget = true; d.RateActiveSkillFrozen = 20f;
            };
            // The keys are the weapon names that Card's switch picks. Each call builds a new set
            // of bullet objects, shared by every unit made in that call.
            return new System.Collections.Generic.Dictionary<string, GameObject>
            {
                ["Arrow"] = Bullet<ArrowBulletController, DamageOnTouch>("Arrow"),
                ["FrostArrow"] = Bullet<ArrowBulletController, DamageOnTouchBadEffectBullet>("FrostArrow", null, bad),
                ["MutantArrow"] = Bullet<ArrowBulletController, MutaneOnTouch>("MutantArrow", null, m => { m.RateMutane = 30f; m.ActiveTime = 3f; m.DamageReduction = 30f; m.SkillEffect = Effect; }, "Arrow"),
                ["Stone"] = Bullet<ProjectileMotionController, DamageOnTouch>("Stone"),
                ["FrostStone"] = Bullet<ProjectileMotionController, DamageOnTouchBadEffectBullet>("FrostStone", null, d => { bad(d); d.RateActiveSkillSlow = d.RateActiveSkillPoison = d.RateActiveSkillFrozen = 100f; d.TimeActiveSkill = 0.5f; }),
                ["Cannonball"] = Bullet<BallisticsBulletController, DamageOnTouch>("Cannonball", c =>
                    { c.Speed = 0.5f; c.TimeActive = 2f; c.coeffictionHeight = new Vector2(2f, 4f); c.EffectAttack = Effect; c.isLookAt = true; }),
                ["IceBurst"] = Bullet<IceBrustBulletController, DamageOnTouch>("IceBurst", c =>
                {
                    // The same speed, lifetime and effect as Cannonball, but with a flatter height
                    // pair (2, 2) and a Bezier path.
                    c.Speed = 0.5f; c.TimeActive = 2f; c.coeffictionHeight = new Vector2(2f, 2f); c.EffectAttack = Effect; c.IsUsingMBezier = true;
                    c.OffsetMinActiveBezierCurve = new Vector2(1f, 0f); c.OffsetLimitBezierCurve = new Vector2(float.PositiveInfinity, float.NegativeInfinity);
                }),
                ["MagicBall"] = Bullet<MagicButtletController, DamageOnTouch>("MagicBall", c =>
                    { c.Speed = 0.5f; c.TimeActive = 2f; c.coeffictionHeight = new Vector2(2f, 4f); c.EffectAttack = Effect; c.UsingSkeletonAsEffect = true; }),
                ["Homing"] = Bullet<FinalTargetBulletController, DamageOnTouchFinalBullet>("Homing", c => c.Speed = 8f),
                ["Tomato"] = Bullet<TomatoBulletController, DamageOnTouch>("Tomato", c =>
                {
                    // The Rigidbody2D is added inside the flight setter. It therefore sits on the
                    // bullet before the hit component, BulletIdentifier and the collider.
                    c.gameObject.AddComponent<Rigidbody2D>();
                    c.RangeAttack = 6f; c.Force = new Vector2(6f, 4f); c.BangTomato = Effect;
                }),
                // WinterIcreCreamSkillController's ice crystal: fired in place, it hits what it covers.
                ["IceCrystal"] = Bullet<BulletController, DamageOnTouch>("IceCrystal", null, null, "Untagged", 3f),
            };
        }

        /// <summary>SuicideBombingSkillInRange's bomb: it lands on the "Wall" under the field it is dropped on.</summary>
        private static GameObject Boom()
        {
            GameObject b = Obj("Boom");
            Box(b, 0.6f, 3f);
            // A Rigidbody2D with Unity's defaults is dynamic and falls under gravity, which
            // carries the bomb down to the Wall.
            Add<Rigidbody2D>(b);
            Add<SpriteRenderer>(b);
            Child(b, "Spark");
            // The bomb uses the shared effect and an ActiveTime of 1.
            Add<BoommController>(b, c => { c.EffectBom = Effect; c.ActiveTime = 1f; });
            Serialize(b);
            return b;
        }

        /// <summary>ThunderMagicalSkillInRange's orb.</summary>
        private static GameObject ThunderOrb()
        {
            GameObject o = Obj("ThunderMagical");
            // Tagged "Spell", like the spell prefabs.
            o.tag = "Spell";
            Skel(o, "Thunder");
            // A 1 by 3 trigger with offset 1.5 spans 0 to 3 in y, so its bottom sits at the orb's
            // pivot.
            Box(o, 1f, 3f, 1.5f);
            Add<ThunderMagicLight>(o, t => { t._areaAttack = 5f; t.TimeStartAttack = 0.3f; t.CoefficientTimeEndAttack = 1.5f; });
            Serialize(o);
            return o;
        }

        // ---- spells (cards 11, 17, 25, 26, 27) -------------------------------------------------

        private static GameObject Spell(int id)
        {
            // Each spell is a Character carrying its spell component, named "Spell" plus the card
            // id.
            GameObject s = Obj("Spell" + id);
            s.tag = "Spell";
            Skel(s, "Spells", "animation");
            // No CharacterData is assigned to a spell here.
            Add<Character>(s);
            // The box's offset of 1.5 with a height of 3 spans 0 to 3 in y, so the box rests on
            // the pivot.
            Box(s, 2f, 3f, 1.5f);
            // Ids 11, 17, 25 and 26 each get their own spell; any other id, 27 included, falls to
            // HolySunflowerSpell.
            switch (id)
            {
                case 11:
                    Add<WindSpell>(s, w => { w._direction = Vector3.left; w.TimeBettwenTwiceAttack = 0.5f; w.OffsetX = 1f; });
                    break;
                case 17:
                    Add<MetoerSpell>(s, m => { m.TimeStartAttack = 0.5f; m.BoxSizeOverload = 1f; m.CircleMagicLockThunder = Effect; m.DelayTimeShakeCamera = 0.3f; m.CoefficientTimeEndAttack = 1.5f; });
                    break;
                case 25:
                    Add<FrozenSpell>(s, f => { f.TimeStartAttack = 0.5f; f.BoxSizeOverload = 1f; f.EffectSkillFrozen = Effect; f.CircleMagicLockThunder = Effect; f.CoefficientTimeEndAttack = 1.5f; });
                    break;
                case 26:
                    Add<HealthSpell>(s, h => { h.TimeStartAttack = 0.5f; h.BoxSizeOverload = 1f; h.TimeDelayTwiceHealingBuff = 1f; h.EffectSkillNature = Effect; h.CircleMagicLock = Effect; h.CoefficientTimeEndAttack = 1.5f; });
                    break;
                default:
                    Add<HolySunflowerSpell>(s, h =>
                    {
                        h.TimeStartAttack = 0.5f; h.BoxSizeOverload = 1f; h.IsIncreaseDame = h.IsIncreaseMoveSpeed = true;
                        h.EffectSkillHoly = h.EffectSkillHolyPart2 = h.CircleMagicLock = Effect; h.CoefficientTimeEndAttack = 1.5f;
                    });
                    break;
            }
            // This runs after the switch, so it reaches whichever spell component was added. Each
            // BaseSpell on the object gets a clip named after the spell.
            foreach (BaseSpell spell in s.GetComponents<BaseSpell>()) spell.sound = AudioClip.Create("Spell" + id, 1f);
            Serialize(s);
            return s;
        }

        // ---- what units and towers share ------------------------------------------------------

        /// <summary>
        /// Health, its bar (child 1) and floating numbers, the animation, and what other units' skills
        /// reach for on a target: poison, freeze, the transform shape (child 3), the lightning end
        /// (child 4), the ice cream. Child 0 is where bullets leave, child 2 the shadow.
        /// </summary>
        public static Character Body(GameObject u, CharacterData data, Type anim, params string[] anims)
        {
            // Every body has the four base animations, plus any extra names the caller passes
            // (Teleport, Skill, Wrathful and so on), and starts on Idle.
            Skel(u, new[] { "Idle", "Move", "Attack", "Dead" }.Concat(anims).ToArray()).AnimationName = "Idle";
            // Towers pass their CharacterData here; units from Card pass null.
            Character ch = Add<Character>(u, c => c.Data = data);
            Add<Health>(u);
            // The order of the Child calls on u fixes the indices: BulletPosition 0, HealthBar 1,
            // Shadow 2, Shape 3, EndLightning 4. Children that callers add later come after these.
            Child(u, "BulletPosition", 0.6f, 1.2f);
            GameObject bar = Child(u, "HealthBar", 0f, 2.4f, false);
            Add<HealthBar>(u, h =>
            {
                // Fill is a child of the bar, not of the unit, so it does not shift the unit's
                // child indices.
                h.Bar = Add<ProgressBar>(bar, p => p.ForegroundBar = Add<Image>(Child(bar, "Fill")));
                // Both sides use the same offset, 2.4 above the pivot, which matches the bar's own
                // position.
                h.HealthBarOffset = h.HealthBarOffsetEnemy = new Vector3(0f, 2.4f, 0f);
            });
            Child(u, "Shadow");
            GameObject shape = Child(u, "Shape", 0f, 1f, false);
            GameObject end = Child(u, "EndLightning", 0f, 1f);
            // anim is added by Type, so it must be a Component type; Card passes one of several
            // animation controllers.
            u.AddComponent(anim);
            Add<FrozenControllerCharacter>(u, f => f.OffsetFrozenSkill = new Vector3(0f, 1f, 0f));
            Add<PoisonSkillController>(u);
            Add<TransformSkillController>(u, t => t.ObjectShapeTransform = shape);
            Add<ThunderLightningSkillController>(u, t => t.EndLightning = end);
            Add<WinterIcreCreamSkillController>(u);
            Add<KnockbackSkillController>(u);
            // Card keeps the returned Character and writes it into its components' empty Character
            // fields.
            return ch;
        }

        /// <summary>The floating numbers' holder, kept last (MutaneController turns the last child with the unit).</summary>
        public static void Hud(GameObject u)
        {
            // This must be the last child added to u. Card calls it after Skills, so the children
            // that skills add (OffsetBom, Lightning, EffectMiner, the copies) come before it.
            GameObject hud = Child(u, "HUD", 0f, 2.8f);
            // The component sits on the unit but puts its numbers under the HUD child, using the
            // shared DamageText prefab.
            Add<DamageFloatingController>(u, d => { d.Root = hud; d.TextPrefab = DamageText; });
        }

        /// <summary>A tower of the battle scene (tag "Tower"): its side is in its Character data.</summary>
        public static GameObject Tower(string name, CharacterData.KindOfEnemy side, float x)
        {
            GameObject t = Obj(name);
            t.tag = StaticDatagame.TowerTag;
            // Every tower stands at Ground; only x differs.
            t.transform.position = new Vector3(x, Ground, 0f);
            // A Player tower faces left and any other side faces right. All towers are level 1.
            Body(t, new CharacterData
            {
                KindofEnemy = side,
                Direction = side == CharacterData.KindOfEnemy.Player ? CharacterData.MovingDirection.Left : CharacterData.MovingDirection.Right,
                CharacterLand = StaticDatagame.GroundName,
                TargetLand = StaticDatagame.Target.ToList(),
                CharacterType = "Tower",
                EnemyLevel = 1,
            }, typeof(AnimationController));
            Add<TowerAnimationController>(t);
            Hud(t);
            // Unlike bullets, the tower's box is solid. It is 5 tall with offset 2.5, so it spans
            // from the ground up to y = 0.
            Box(t, 2f, 5f, 2.5f, false);
            // Serialize comes after Hud, so the HUD's component is filled too.
            Serialize(t);
            return t;
        }
    }
}
