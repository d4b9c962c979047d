/*
 * Builds the unit prefab for every card id from that card's Enemydata row. Units loads the table,
 * the bullets, the bomb and the orb into static fields, then calls Spell or Card for each id. Card
 * picks component types by id, builds the shared body through Body, adds attack and movement, and
 * then Skills adds the card's own skills. After Serialize, every null public Character field on
 * the unit's own components is pointed at the unit. Card 40 calls Card again for each copy it
 * carries, reusing the same static state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DigitalRuby.ThunderAndLightning;
using Spine.Unity.Modules;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// One unit prefab per card id, built from the card's row of Enemydata (melee or range, ground or
    /// fly, spell) and its Skill column; the switches below say which AI, attack, moving and skill
    /// classes each card carries. Units face +x (Gamemanager mirrors the ones going -x).
    /// </summary>
    public static partial class Prefabs
    {
        /// <summary>
        /// Shared state for one build. Units fills these fields, and Card and Skills read them, so
        /// neither works before Units has run.
        /// </summary>
        private static Dictionary<int, EnemyData> data;
        private static Dictionary<string, GameObject> bullets;
        private static GameObject boom, orb;

        /// <summary>One unit per card id, at id - 1.</summary>
        public static GameObject[] Units()
        {
            // Every id from 1 to MaxEnemyCount must have a row; data[id] throws
            // KeyNotFoundException for a missing one.
            data = CSVReaderGameData.ReadByKey("Enemydata", row => new EnemyData(row));
            // Made anew on each call and shared by every unit of that call. All archers hold the
            // same Arrow prefab, card 8 the same bomb, and card 16 the same orb.
            bullets = Bullets();
            boom = Boom();
            orb = ThunderOrb();
            // Card id 1 lands at index 0 and id 8 at index 7. A row whose KindOfEnemy is "Spell"
            // becomes a spell prefab instead of a unit.
            return Enumerable.Range(1, StaticDatagame.MaxEnemyCount).Select(id => data[id].KindOfEnemy == "Spell" ? Spell(id) : Card(id)).ToArray();
        }

        private static GameObject Card(int id)
        {
            EnemyData d = data[id];
            // Only the "Range" type fires bullets; every other type is treated as melee and gets a
            // hit box.
            bool range = d.CharacterType == "Range";
            // These defaults fit most cards; the switch replaces only what a card does
            // differently.
            Type ai = typeof(AiEnemyController), atk = typeof(AttackControllerCharacter), mov = typeof(MovingControllerCharacter);
            Type anim = typeof(AnimationController), hit = typeof(DamageOnTouch);
            string tag = "Untagged", weapon = "Arrow";
            string[] anims = { };
            // Ids that are not listed keep every default. weapon matters only to range cards and
            // hit only to melee ones; for example, card 22 fires FrostArrow only if its row is
            // Range.
            switch (id)
            {
                case 3: hit = typeof(DamageOnTouchSecond); break;
                case 4: ai = typeof(AiEnemyControllerExtendGenie); break;
                case 6: weapon = "Cannonball"; break;
                case 8: anim = typeof(SuicideAnimationController); break;
                case 9: case 38: weapon = "MagicBall"; break;
                case 10: ai = typeof(AiEnemyControllerExtendSandMan); atk = typeof(AttackControllerCharacterExtendSandMan); break;
                case 12: ai = typeof(AiEnemyControllerExtendElemental); atk = typeof(AttackControllerCharacterExtendElemental); break;
                case 14: ai = typeof(AiEnemyControllerExtendInvisiable); atk = typeof(AttackControllerCharacterExtendInvisiable); anims = new[] { "Teleport" }; break;
                case 15: weapon = "Homing"; break;
                case 16: weapon = "IceBurst"; break;
                case 18: weapon = "Stone"; break;
                case 19: ai = typeof(AiEnemyControllerExtendBarrel); atk = typeof(AttackControllerCharacterExtenJump); anims = new[] { "Skill" }; break;
                case 20: ai = typeof(AiEnemyControllerExtenJump); atk = typeof(AttackControllerCharacterExtenJump); anims = new[] { "Skill" }; break;
                case 21: weapon = "Tomato"; break;
                case 22: weapon = "FrostArrow"; break;
                case 24: ai = typeof(AiEnemyWrathfulControllerExtension); atk = typeof(AttackControllerCharacterExtendWarthful); hit = typeof(DamageOnTouchContinuous); anims = new[] { "Wrathful" }; break;
                case 31: case 36: tag = "BuffSupporter"; anim = typeof(AnimationSupportController); anims = new[] { "BootHeart" }; break;
                case 32: ai = typeof(AiEnemyControllerExtenMiner); mov = typeof(MovingControllerCharacterExtendMiner); anims = new[] { "Move2" }; break;
                case 33: weapon = "MutantArrow"; break;
                case 37: weapon = "FrostStone"; break;
                case 39: tag = "Balloon"; anim = typeof(AnimationBallonController); anims = new[] { "Move2", "BangBall" }; break;
            }

            GameObject u = Obj("Unit" + id);
            u.tag = tag;
            // No CharacterData is given to the unit here.
            Character ch = Body(u, null, anim, anims);
            // These indices rely on Body's child order: muzzle 0, bar 1, shadow 2.
            GameObject muzzle = u.transform.GetChild(0).gameObject, bar = u.transform.GetChild(1).gameObject, shadow = u.transform.GetChild(2).gameObject;
            // The hit box becomes the sixth child, after Body's five. Ranged units get none, and
            // null is passed on to Skills.
            GameObject box = range ? null : Hitbox(u, hit);
            GameObject bubble = Child(u, "Bubble", 0f, 2.8f);
            // The bubble's Normal face starts shown and its Special face starts hidden.
            Add<BubbleShowController>(u, b => { b.Bubble = bubble; b.Normal = Child(bubble, "Normal"); b.Special = Child(bubble, "Special", 0f, 0f, false); });
            u.AddComponent(ai);
            // The chosen atk type must derive from AttackControllerCharacter, or this cast throws.
            // The two timings below apply to every card.
            var a = (AttackControllerCharacter)u.AddComponent(atk);
            a.AttackTime = 0.5f;
            a.DelayTimeStartEffect = 0.3f;
            // A ranged unit fires the chosen bullet from child 0; a melee unit uses its hit box as
            // its attack effect.
            if (range)
            {
                a.BulletPosition = muzzle.transform;
                a.Bullet = bullets[weapon];
            }
            else
            {
                a.AttackEffect = box;
            }
            ((MovingControllerCharacter)u.AddComponent(mov)).TimeToPlayAudio = 0.5f;
            Add<IdleControllerCharacter>(u);
            Add<DeathControllerCharacter>(u);
            Add<PowerfulSkillController>(u);
            Add<SlowSkillController>(u);
            Add<TimeGateSkillController>(u);
            Add<MutaneController>(u);
            // Skills runs before Hud, so the children that some skills add still come before HUD,
            // which must stay last.
            Skills(id, u, muzzle, bar, shadow, box);
            Hud(u);
            // A solid 0.8 by 2 body. A flying unit's box uses offset 1.5 and spans 0.5 to 2.5; any
            // other unit's uses offset 1 and spans 0 to 2.
            Box(u, 0.8f, 2f, d.KindOfEnemy == StaticDatagame.FlyName ? 1.5f : 1f, false);
            // Serialize never fills Character fields, because Character is a Component and so a
            // UnityEngine.Object; the loop after it does. That loop reads only public fields, and
            // only on components of the unit itself, so the components of card 40's copies keep
            // their own Character. SubSummonElementalController is left alone.
            Serialize(u);
            // The skills' own unit ("root") is the unit they are on.
            foreach (MonoBehaviour c in u.GetComponents<MonoBehaviour>().Where(c => !(c is SubSummonElementalController)))
                foreach (FieldInfo f in c.GetType().GetFields().Where(f => f.FieldType == typeof(Character) && f.GetValue(c) == null))
                    f.SetValue(c, ch);
            // The unit returns with every component set; Units places it in the array, and card 40
            // parents it as a copy.
            return u;
        }

        /// <summary>A melee unit's hit box: from its front to its reach, shown by its attack at half the swing (1 s), gone just after the swing ends (the end re-arms the box it finds active).</summary>
        private static GameObject Hitbox(GameObject u, Type hit)
        {
            // The box starts hidden, 1.2 in front of the pivot and 1 up.
            GameObject h = Child(u, "AttackBox", 1.2f, 1f, false);
            h.tag = StaticDatagame.BoxAttackTag;
            Box(h, 1.5f, 1.5f);
            // The hit type must derive from DamageOnTouch. Only DamageOnTouchContinuous, card 24's
            // choice, gets the extra settings.
            var d = (DamageOnTouch)h.AddComponent(hit);
            if (d is DamageOnTouchContinuous c)
            {
                c.TimeBetweenAttackContinuous = 0.1f;
                c.QuantityDecreases = 50f;
            }
            // ActiveEffect keeps the box shown for 0.6 s once it is activated.
            Add<ActiveEffect>(h, e => e.TimeEffectActive = 0.6f);
            return h;
        }

        private static T Skill<T>(GameObject u, Action<T> set = null, float percent = 50f, float range = 6f) where T : SkillBaseController
        {
            // Every skill starts at percent 50 and range 6, with the shared effect raised one
            // unit. set runs last, so a card's own values override these defaults.
            return Add<T>(u, s =>
            {
                s.ActiveSkillPercent = percent;
                s.GetTargetListRange = range;
                s.SkillEffect = s.SkillEffectOnTarget = Effect;
                s.OffSetVector = Vector3.up;
                set?.Invoke(s);
            });
        }

        private static void Critical(GameObject u)
        {
            // All cards with Critical share this setup: rate 30, damage 150, active for 0.5 s.
            Add<CriticalSkillController>(u, c => { c.RateActive = 30f; c.DamageIncrease = 150f; c.Effect = Effect; c.ActiveTime = 0.5f; });
        }

        /// <summary>Knockback: the blast throws the foe in range back 4 units over a second.</summary>
        private static void Blast(GameObject u, float percent = 50f)
        {
            // The percent goes to Skill; card 20 passes 100, and card 6 keeps the default 50.
            Skill<BuccannerBlastSkillInRange>(u, s => { s.ActiveTime = 1f; s.RateActiveSkill = 50f; s.LazeBeam = Effect; s.TimeDelayCreateLazeBeam = 0.2f; s.SpeedKnockback = 4f; }, percent);
        }

                private static void Payback(GameObject u)
        {
            // Cards 38 and 40 share this Super Payback setup.
            Add<SuperPaybackSkillController>(u, p =>
            {
                p.RateActiveSkill = 50f; p.RatioDamagePaybackEnemy = 50f; p.DelayTimePaybackDamage = 0.2f;
                p.Effect = Effect; p.OffSetVector = Vector3.up; p.DelayTimeActiveEffect = 0.1f; p.ActiveTimeForEffect = 1f;
            });
        }

        /// <summary>The card's skills, as its Skill column of Enemydata names them (ids of DataSkillInfos).</summary>
        private static void Skills(int id, GameObject u, GameObject muzzle, GameObject bar, GameObject shadow, GameObject box)
        {
            // A card id without a case gets nothing here and reaches only the check at the end.
            switch (id)
            {
                case 1: // Critical
                    Critical(u);
                    break;
                case 20: // Knockback, with a leaping first strike (its only skill call, so at every call)
                    Blast(u, 100f);
                    Add<SkeletonGhost>(u);
                    // Card's switch gave card 20 the AiEnemyControllerExtenJump AI, so
                    // GetComponent finds it here.
                    u.GetComponent<AiEnemyControllerExtenJump>().CoefficientDistanceAttack = 3f;
                    break;
                case 2: // Multi Arrow
                    Skill<MultiArrowSkillInTarget>(u, s =>
                    {
                        // Fires two extra arrows from the shared Arrow prefab, 0.2 s apart,
                        // leaving from child 0.
                        s.SoulArrow = bullets["Arrow"]; s.CountSoulArrow = 2; s.ActiveTime = 1f; s.DelayCreateSoulArrow = 0.2f;
                        s.DelayBetweenTwiceArrow = 0.2f; s.RateActiveSkill = 60f; s.BulletPosition = muzzle.transform;
                    });
                    break;
                case 3: case 18: case 39: // Critical
                    Critical(u);
                    // Card 18 also gets ThunderLightningSkillInTarget with only Skill's defaults.
                    if (id == 18) Skill<ThunderLightningSkillInTarget>(u);
                    break;
                case 4: // Teleport (a 1 in 10 chance each time it tries): straight in front of the foes' tower, then it fights
                    Skill<TeleportSkillInTarget>(u, s =>
                    {
                        // The skill percent is 100, while TeleportRateActive holds the 10 that the
                        // case comment names.
                        s.TeleportRateActive = 10f; s.SupperTeleport = true; s.DistanceAvableTeleportTower = new Vector3(2.5f, 0f, 0f);
                        s.DistanceTeleport = 1f; s.ActiveTime = 1f; s.DelayTimeActiveEffect = 0.2f;
                    }, 100f);
                    // ListBoxAttack holds whatever Card made: the hit box, or null when the card's
                    // row is Range.
                    Add<TeleportSkillController>(u, t => { t.ShadowObject = shadow; t.HealthBarObject = bar; t.ListBoxAttack = new List<GameObject> { box }; });
                    break;
                case 5: // Powerful, Critical
                    Skill<PowerfulSkillInTarget>(u, s =>
                    {
                        // Both buffs are raised by 30, active for 3 s.
                        s.MinLengthtoActive = 6f; s.ActiveTime = 3f; s.RateActiveSkill = 60f; s.DelayTimeActiveEffect = 0.2f;
                        s.isIncreaseDame = s.isIncreaseMoveSpeed = true; s.IncreaseDamageRate = 30f; s.IncreaseMoveSpeed = 30f;
                    });
                    Critical(u);
                    break;
                case 6: // Knockback, with a cannon
                    // Card 6 gets only the knockback, at percent 50; its cannon is the Cannonball
                    // weapon chosen in Card.
                    Blast(u);
                    break;
                case 7: // Shadow Clone (the caster calls one copy at most once; a copy calls none), Critical
                    Skill<KageBushinNoJutsuSkillInTarget>(u, s =>
                    {
                        // A copy lives 1000 s with damage and health both reduced by 50.
                        s.RateActiveKageBushin = 50f; s.NumberKageBushin = 1f; s.TimeLifeKageBushin = 1000f; s.DamageReduction = s.HealthReduction = 50f;
                        s.ActiveTimeForEffect = 1f; s.DelayTimeActiveEffect = 0.2f; s.EffectDeactiveKageBushin = Effect;
                        s.OffsetCreate = Vector3.right; s.colorKagebushin = new Color(0.5f, 0.5f, 1f, 0.8f); s.tempOffsetYB = 0.2f;
                    }, 100f);
                    Add<KageBushinNoJutsuSKillController>(u);
                    // The colour component starts white; the copies' tint is colorKagebushin
                    // above.
                    Add<ChangeColorSpineRuntime>(u, c => c.color = Color.white);
                    Critical(u);
                    break;
                case 8: // Suicide Bombing
                    Add<SuicideIdentifier>(u);
                    Add<SuicideBombingSkillController>(u);
                    // Takes targets within 3 at percent 100. The bomb is the shared boom, dropped
                    // from OffsetBom, 1.2 below the pivot.
                    Skill<SuicideBombingSkillInRange>(u, s =>
                    {
                        s.ActiveTime = 1f; s.TimeDelayCreateBom = 0.3f; s.DamageCaused = 100; s.Boom = boom;
                        s.OffsetBom = Child(u, "OffsetBom", 0f, -1.2f).transform; s.RangeAttack = 4f;
                    }, 100f, 3f);
                    break;
                case 9: // Thunder Lightning
                    // A hidden child holds the bolt component; it is made before Hud, so HUD stays
                    // last.
                    GameObject bolt = Child(u, "Lightning", 0f, 1f, false);
                    Add<LightningBoltPrefabScript>(bolt);
                    Skill<ThunderLightningSkillInRange>(u, s =>
                    {
                        s.ActiveTime = 1.5f; s.DelayTimeActive = 0.2f; s.TimeFrozen = 1f; s.DelayTimeActiveEffect = 0.2f; s.RateCastingAttack = 50f;
                        // Besides the target, up to two others within 3 are affected, with a
                        // damage reduction of 30.
                        s.DistanceAffect = 3f; s.CountObjectAffect = 2; s.DameReductionAffect = 30f; s.ThunderLightning = Lightning; s.Lightning = bolt;
                    }, 50f, 7f);
                    break;
                case 10: // the Necromancer's risen: it walks past the foes' tower and crumbles
                    Add<NecromancerSkillController>(u);
                    // Card's switch gave card 10 the SandMan AI, which carries this distance.
                    u.GetComponent<AiEnemyControllerExtendSandMan>().DistanceWillDeadAfterTower = Vector3.right;
                    break;
                case 12: // the Summon Elemental's elemental: it spends itself on its first blow
                    // Card 12 has no other skill and falls to the check at the end unless this
                    // component counts as one.
                    Add<SubSummonElementalController>(u);
                    break;
                case 13: // Anti Damage, with a guard against magic bullets
                    Skill<AntiDamageSkillInTarget>(u, s => { s.AntiRateActive = 50f; s.RatioDamageAnti = 30f; s.ActiveTime = 3f; s.DelayTimeActiveEffect = 0.2f; });
                    Add<AntiDamageSkillController>(u);
                    // Magic damage is reduced by 30, on top of the Anti Damage skill.
                    Add<DefenceAttackMagicSkillController>(u, c => c.DameMagicReduction = 30f);
                    break;
                case 14: // Invisible, Critical
                    // Card's switch gave card 14 the Invisiable AI and attack, so both lookups
                    // find them.
                    u.GetComponent<AiEnemyControllerExtendInvisiable>().CoefficientDistanceAttack = 4f;
                    var inv = u.GetComponent<AttackControllerCharacterExtendInvisiable>();
                    inv.TimeInvisible = 2f; inv.DistanceMoveWhileInvisible = 3f; inv.DistanceStopCompareTower = 1f;
                    inv.IsIncreaseSpeedMoveWhenInvisible = true; inv.RateInCreaseSpeedWhenInvisible = 50f;
                    // Teleport in range uses only Skill's defaults.
                    Skill<TeleportSkillInRange>(u);
                    Critical(u);
                    break;
                case 15: // Poison, stronger on the poisoned, poisoning around when it falls
                    Skill<PoisonSkillInTarget>(u, s => { s.PoisonRateActive = 80f; s.ValuePoison = 10f; s.ActiveTime = 3f; s.TimeBettwenTwicePoison = 1f; s.DelayTimeActiveEffect = 0.2f; });
                    Add<PoisonSkillIncreaseController>(u, p => { p.RateActive = 30f; p.DamageIncrease = 150f; p.ActiveTime = 1f; p.Effect = Effect; p.OffSetVector = Vector3.up; });
                    // On death, poisons within 3 at rate 50 for 20 damage per second over 3 s.
                    Add<PoisonOnDeadSkillController>(u, p => { p.RangeActivePoison = 3f; p.RateActive = 50f; p.DamagePoison = 20f; p.ActiveTime = 3f; p.TimeBetweenTwicePoison = 1f; p.Effect = Effect; });
                    break;
                case 16: // Thunder (an orb on the target), Over Range
                    // Spawns the shared orb on a target found within 7.
                    Skill<ThunderMagicalSkillInRange>(u, s => { s.RateActiveSkill = 80f; s.ActiveTime = 1f; s.ThunderMagical = orb; s.TimeDelayCreateThunderMagical = 0.3f; }, 50f, 7f);
                    Add<OverRangerSkillController>(u, o => { o.RateActiveSkill = 50f; o.RangeActiveSkill = 6f; o.timeCheckOverRanger = 0.5f; o.EffectSkill = Effect; o.TimeDelayShowEffectSkill = 0.2f; });
                    Add<CloundThunderSkillController>(u);
                    break;
                case 19: // a barrel
                    // Card's switch gave card 19 the Barrel AI.
                    u.GetComponent<AiEnemyControllerExtendBarrel>().RangeCanMove = 1f;
                    Skill<BarrelAlmightySkillInTarget>(u);
                    break;
                case 21: // Necromancer: raises card 10 beside itself
                    Skill<NecromancerSkillInTarget>(u, s =>
                    {
                        s.RateActiveSkill = 80f; s.ActiveTime = 1f; s.TimeDelayBetweenTwiceSpawn = 0.5f; s.CountSpawn = 2f;
                        // Raises two of card 10, 0.5 s apart, one unit toward -x.
                        s.offsetCreateNecromancer = new Vector3(-1f, 0f, 0f); s.idEnemyToloadData = 10;
                    });
                    break;
                case 22: case 37: // Winter Icecream (an ice crystal in front of it), Slow (its bullets)
                    // Card 22 uses the in-range skill and card 37 the in-target one. Both place
                    // the shared IceCrystal at (-4, 1).
                    if (id == 22)
                        Skill<WinterIcecreamSkillInRange>(u, s => { s.RateActiveSkill = 80f; s.ActiveTime = 2f; s.IceCrystal = bullets["IceCrystal"]; s.TimeDelayCreateCrystal = 0.3f; s.offsetCreateCrystal = new Vector3(-4f, 1f, 0f); });
                    else
                        Skill<WinterIcecreamSkillInTarget>(u, s => { s.RateActiveSkill = 60f; s.ActiveTime = 1.5f; s.TimeBettweenTwiceAttack = 0.5f; s.IceCrystal = bullets["IceCrystal"]; s.TimeDelayCreateCrystal = 0.2f; s.offsetCreateCrystal = new Vector3(-4f, 1f, 0f); });
                    break;
                case 23: // Powerful, for those around
                    Skill<PowerfulSkillInRange>(u, s =>
                    {
                        s.ActiveTime = 3f; s.RateActiveSkill = 60f; s.DelayTimeActiveEffect = 0.2f;
                        // Damage and attack speed are raised by 20 each, for 3 s.
                        s.isIncreaseDame = s.isincreaseAttackSpeed = true; s.IncreaseDamageRate = 20f; s.IncreaseAttackSpeed = 20f;
                    });
                    break;
                case 24: // Wrathful, Anti Damage
                    // Card's switch gave card 24 the Wrathful AI.
                    u.GetComponent<AiEnemyWrathfulControllerExtension>().CoefficientDistanceAttack = 3f;
                    Add<WrathfulSkillPassiveController>(u, w => { w.RateSkillPassive = 60f; w.AnimationPassive = "Wrathful"; w.DamageWrathful = 150f; w.SpeedWrathful = 200f; w.TimeWrathful = 2f; });
                    Skill<AntiDamageSkillInRange>(u, s => { s.AntiRateActive = 50f; s.DamageReduction = 30f; s.ActiveTime = 3f; });
                    break;
                case 30: // Time Gate
                    Skill<TimeGateSkillInTarget>(u, s =>
                    {
                        // The gate moves its target at speed 1 for 2 s.
                        s.RateActiveSkill = 60f; s.ActiveTime = 2f; s.typeTimeGate = TimeGateSkillInTarget.TypeTimeGateTarget.ActiveWithOtherTarget;
                        s.SpeedMove = 1f; s.DelayTimeActiveSkill = 0.2f; s.DelayTimeActiveEffect = 0.2f;
                    });
                    // The in-range gate is added with its own defaults, not through Skill.
                    Add<TimeGateSkillInRange>(u);
                    break;
                case 31: case 36: // Transform (31), Healing
                    // Both cards get the healing passive, which plays the BootHeart animation that
                    // Card added for ids 31 and 36.
                    Add<HealingHealSkillPassiveController>(u, h => { h.RateSkillPassive = 50f; h.MinLengthtoActive = 5f; h.AnimationPassive = "BootHeart"; });
                    if (id == 31) Skill<TransformSkillInTarget>(u, s => { s.RateActiveSkill = 60f; s.ActiveTime = 2f; s.DelayTimeActiveEffect = 0.2f; });
                    break;
                case 32: // digs in, surfaces by its foe; Critical
                    var miner = u.GetComponent<AiEnemyControllerExtenMiner>();
                    // Card's switch gave card 32 the Miner AI and Miner movement, so both lookups
                    // find them.
                    miner.coefficet = 3f;
                    miner.Shadow = shadow; miner.EffectMiner = Child(u, "EffectMiner"); miner.EffectMineGround = Child(u, "EffectMineGround", 0f, 0f, false);
                    u.GetComponent<MovingControllerCharacterExtendMiner>().SpeedMoveinGround = 1.5f;
                    Critical(u);
                    break;
                case 33: // Mutant (its arrows), Poison around
                    Skill<PoisonSkillInRange>(u, s => { s.PoisonRateActive = 80f; s.ValuePoison = 15f; s.ActiveTime = 3f; s.TimeBettwenTwicePoison = 1f; s.DelayTimeActiveEffect = 0.2f; }, 50f, 4f);
                    break;
                case 35: // a marcher that never fights (never dealt: card 35 is hidden)
                    // Card 35 takes only this component, so it reaches the check at the end.
                    Add<TempFix>(u);
                    break;
                case 38: // Summon Elemental (card 12), Super Payback
                    // Summons card 12 every 6 s, using this side's data.
                    Add<SummonElementalSkillController>(u, s => { s.IdEnemyElemental = 12; s.TimeEachSummon = 6f; s.UsingDataYourSide = s.IsOnlyElementalLife = true; s.OffsetSummon = new Vector3(-1f, 0f, 0f); });
                    Payback(u);
                    break;
                case 40: // Transform side: takes the shape of a foe's ground card (a copy of each but its own rides inside), Super Payback
                    // Keeps only ground rows other than card 40 itself, so no copy builds another
                    // card 40.
                    var copies = Add<CharacterCoppyController>(u, c => c.ListCoppies = data.Values.Where(e => e.KindOfEnemy == StaticDatagame.GroundName && e.Id != id).Select(e => e.Id).Select(i =>
                    {
                        // Each copy is a full Card build, with its own Serialize and Character
                        // fill. It becomes a child of u before Hud, so HUD stays last.
                        GameObject g = Card(i);
                        g.name = "Copy" + i;
                        // Passing false keeps the copy's local transform, so it sits at the unit's
                        // pivot.
                        g.transform.SetParent(u.transform, false);
                        // Copies start hidden inside the unit.
                        g.SetActive(false);
                        Add<ActionCallbackOnDestroy>(g);
                        return new CharacterCoppy { id = i, characterPrefab = g.GetComponent<Character>() };
                    }).ToList());
                    // Rate 100 with a 3 s delay, using the copy list built just above.
                    Add<TransformSideCoppyController>(u, t => { t.Effect = Effect; t.RateActive = 100f; t.ActiveTime = 1f; t.DelayActiveTime = 3f; t.CharacterCoppy = copies; });
                    Payback(u);
                    break;
            }
            // A card with no SkillBaseController by this point gets NoneSkillOrSkillNotActive, so
            // every unit ends with at least one.
            if (!u.GetComponent<SkillBaseController>()) Skill<NoneSkillOrSkillNotActive>(u);
        }
    }
}
