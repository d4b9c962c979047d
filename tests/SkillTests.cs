/*
 * Plays short scripted battles to check each card skill's effect: statuses applied and cleared,
 * damage returned or added, effects placed near the right unit, and summons on the right side.
 * Each test sets up a battle with chosen enemy cards and spawns units at x positions. It often
 * pins foes with zero speed or forces a skill's chance to 100, then waits with Until or UntilDrop
 * for the expected outcome within a time limit. Has and Foes read live state through Gamemanager
 * and the scene, so destroyed units simply stop matching.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests : BattleTest
{
    private const CharacterData.KindOfEnemy Player = CharacterData.KindOfEnemy.Player;

    /// <summary>
    /// Unity's bool conversion makes a destroyed or missing character count as false, so a dead
    /// unit reads as having no status instead of throwing.
    /// </summary>
    private static bool Has(Character c, EnemyStates.CharacterStatus status)
    {
        return c && Gamemanager.Instance.CheckStatus(status, c);
    }

    /// <summary>
    /// Every Character in the scene with that card id, on either side.
    /// </summary>
    private static Character[] Foes(int id)
    {
        return Object.FindObjectsOfType<Character>().Where(c => c.Data.IdEnemy == id).ToArray();
    }

    [Fact]
    public void AntiDamageHitsBackPartOfAMeleeBlow()
    {
        Battle(13);
        Character attacker = Spawn(34, -2f);

        // Anti-damage returns 30% of the attacker's blow, truncated: 45 damage gives 13.
        UntilDrop(attacker, (int)(attacker.Data.AttackDamge * 0.3f));
    }

    /// <summary>
    /// Each row gives the card, the name of the public field holding its roll chance, and the name
    /// of the object its effect creates. It also gives whether that object must sit one unit above
    /// the caster to count.
    /// </summary>
    [Theory]
    [InlineData(6, "RateActiveSkill", "Effect(Clone)", true)] // BuccannerBlastSkillInRange (its cannonballs' hits show the same effect on the foe)
    [InlineData(2, "RateActiveSkill", "SoulArrow")] // MultiArrowSkillInTarget
    [InlineData(21, "RateActiveSkill", "Necromancer")] // NecromancerSkillInTarget
    [InlineData(33, "PoisonRateActive", "Poison")] // PoisonSkillInRange
    [InlineData(15, "PoisonRateActive", "Poison")] // PoisonSkillInTarget
    [InlineData(23, "RateActiveSkill", "powerful")] // PowerfulSkillInRange
    [InlineData(4, "TeleportRateActive", "Effect(Clone)", true)] // TeleportSkillInTarget
    [InlineData(5, "RateActiveSkill", "powerful")] // PowerfulSkillInTarget
    [InlineData(16, "RateActiveSkill", "orb")] // ThunderMagicalSkillInRange
    [InlineData(30, "RateActiveSkill", "TimeGate")] // TimeGateSkillInTarget
    [InlineData(31, "RateActiveSkill", "transformshape")] // TransformSkillInTarget
    [InlineData(22, "RateActiveSkill", "winterCream")] // WinterIcecreamSkillInRange
    [InlineData(37, "RateActiveSkill", "winterCream")] // WinterIcecreamSkillInTarget
    public void ASkillWhoseRollFailedFiresOnALaterTurn(int card, string rate, string effect, bool aboveCaster = false)
    {
        Battle();
        // Two foes that stand where they are.
        Spawn(35, -3f, 10, CharacterData.KindOfEnemy.Enemy).Data.Speed = 0f;
        Spawn(35, -2f, 10, CharacterData.KindOfEnemy.Enemy).Data.Speed = 0f;
        Spawn(34, -7f);
        Character caster = Spawn(card, -6f);
        SkillBaseController skill = caster.GetComponent<SkillBaseController>();
        // Looked up by name as a public instance field; a name that doesn't match returns null,
        // and the SetValue calls then throw.
        System.Reflection.FieldInfo field = skill.GetType().GetField(rate);
        // Counts the effect only if an object of that name exists. For aboveCaster rows it must
        // also lie within 0.01 of one unit above the caster, since such effects also appear on
        // others.
        System.Func<bool> fired = () => Object.FindObjectsOfType<Transform>().Any(e => e.name == effect && (!aboveCaster || (e.position - caster.transform.position - Vector3.up).magnitude < 0.01f));

        // A 0 chance must keep the skill silent for 5 s; then a 100 chance must fire it within 5
        // s, which shows that a failed roll doesn't block later turns.
        field.SetValue(skill, 0f);
        Play("wait 5");
        Assert.False(fired());
        field.SetValue(skill, 100f);
        Until(fired, 5f);
    }

    [Fact]
    public void PowerfulInTargetSpursANearbyAllyForAWhile()
    {
        Battle(35);
        Spawn(5, -6f);
        Character ally = Spawn(28, -7f);
        float speed = ally.Data.Speed, damage = ally.Data.AttackDamge;

        // POWERFUL must arrive within 15 s and raise both speed and damage.
        Until(() => Has(ally, EnemyStates.CharacterStatus.POWERFUL), 15f);
        Assert.True(ally.Data.Speed > speed && ally.Data.AttackDamge > damage);
        // Within 3.5 s both must return exactly to the saved values.
        Until(() => ally.Data.Speed == speed && ally.Data.AttackDamge == damage, 3.5f);
    }

    [Fact]
    public void OverlappingPowerfulBuffsLeaveNothingRaisedOnceTheyEnd()
    {
        Battle(35);
        Spawn(5, -6f);
        Spawn(23, -6f);
        Character ally = Spawn(2, -7f);
        Spine.Unity.SkeletonAnimation skeleton = ally.GetComponent<Spine.Unity.SkeletonAnimation>();
        float speed = ally.Data.Speed, damage = ally.Data.AttackDamge, scale = skeleton.timeScale;

        // 250 samples 0.1 s apart. At every moment the ally either holds POWERFUL or has speed,
        // damage and animation speed exactly at their starting values, so overlapping buffs that
        // restore stale values fail here.
        for (float t = 0f; t < 25f; t += 0.1f)
        {
            Play("wait 0.1");
            Assert.True(Has(ally, EnemyStates.CharacterStatus.POWERFUL) || (ally.Data.Speed == speed && ally.Data.AttackDamge == damage && skeleton.timeScale == scale), "raised with no buff at " + t);
        }
    }

    [Fact]
    public void PowerfulInRangeSpursEveryAllyAround()
    {
        Battle(35);
        Character caster = Spawn(23, -6f), ally = Spawn(28, -7f);

        Until(() => Has(ally, EnemyStates.CharacterStatus.POWERFUL) && Has(caster, EnemyStates.CharacterStatus.POWERFUL), 15f);
        // The buff speeds the animation above normal, and the speed must be back to exactly 1 once
        // POWERFUL ends.
        Assert.True(ally.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale > 1f);
        Until(() => !Has(ally, EnemyStates.CharacterStatus.POWERFUL), 3.5f);
        Assert.Equal(1f, ally.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale);
    }

    [Fact]
    public void PoisonInTargetWearsTheFoeDownEverySecondAndPoisonedFoesTakeHarderShots()
    {
        Battle();
        Character tower = Tower(CharacterData.KindOfEnemy.Enemy), poisoner = Spawn(15, 4f);

        Until(() => Has(tower, EnemyStates.CharacterStatus.POISON));
        // A poison tick of ValuePoison, truncated, must come within 1.1 s.
        UntilDrop(tower, (int)poisoner.GetComponent<PoisonSkillInTarget>().ValuePoison, 1.1f);
        // A poisoned target takes 1.5 times the poisoner's damage, so 40 becomes 60.
        UntilDrop(tower, (int)(poisoner.Data.AttackDamge * 1.5f), 15f);
    }

    [Fact]
    public void PoisonStruckAgainLastsItsWholeTimeFromTheNewStrike()
    {
        Battle();
        Character tower = Tower(CharacterData.KindOfEnemy.Enemy), poisoner = Spawn(15, 4f);
        // Both chances are set to 100, so every strike poisons again.
        poisoner.GetComponent<PoisonSkillInTarget>().PoisonRateActive = poisoner.GetComponent<PoisonSkillInTarget>().ActiveSkillPercent = 100f;

        Until(() => Has(tower, EnemyStates.CharacterStatus.POISON));
        // 60 samples over 6 s; the poison must hold throughout, its time restarted by each new
        // strike.
        for (float t = 0f; t < 6f; t += 0.1f)
        {
            Play("wait 0.1");
            Assert.True(Has(tower, EnemyStates.CharacterStatus.POISON), "lapsed at " + t);
        }
    }

    [Fact]
    public void PoisonInRangePoisonsTheFoesAround()
    {
        Battle(35);
        Spawn(33, 4f);

        Until(() => Has(Unit(35), EnemyStates.CharacterStatus.POISON));
        // The enemy tower lies outside the range and stays clean.
        Assert.False(Has(Tower(CharacterData.KindOfEnemy.Enemy), EnemyStates.CharacterStatus.POISON));
    }

    [Fact]
    public void PoisonOnDeadPoisonsTheKillersAround()
    {
        Battle(24);
        Character foe = Unit(24), victim = Spawn(15, 3f);

        // Waits until the victim is destroyed or at zero health.
        Until(() => !victim || victim.Data.CurrentHealth <= 0);
        Assert.True(Has(foe, EnemyStates.CharacterStatus.POISON));
    }

    [Fact]
    public void ThunderLightningChainsFromOneFoeToTheNextAndFreezesThem()
    {
        Battle(35);
        Spawn(9, 4f);

        // Both the unit and the tower behind it must freeze, which shows the bolt passed on.
        Until(() => Has(Unit(35), EnemyStates.CharacterStatus.FROZEN) && Has(Tower(CharacterData.KindOfEnemy.Enemy), EnemyStates.CharacterStatus.FROZEN));
    }

    [Theory]
    [InlineData(9, "Thunder")] // ThunderLightningSkillInRange
    [InlineData(37, "winterCream")] // WinterIcecreamSkillInTarget
    [InlineData(15, "Poison")] // PoisonSkillInTarget
    [InlineData(16, "orb")] // ThunderMagicalSkillInRange
    [InlineData(31, "transformshape")] // TransformSkillInTarget
    public void SkillsAimAtTheNearestFoeOnTheFieldWhateverTheCastersParent(int card, string effect)
    {
        Battle();
        // A parent away from the origin makes local and world positions differ; SetParent with
        // true keeps the caster's world position.
        var units = new GameObject("Units");
        units.transform.position = new Vector3(-5f, 0f, 0f);
        Spawn(card, -6f).transform.SetParent(units.transform, true);
        Spawn(34, -7f);
        Character near = Spawn(35, -4f, 10, CharacterData.KindOfEnemy.Enemy), far = Spawn(35, -2f, 10, CharacterData.KindOfEnemy.Enemy);
        near.Data.Speed = far.Data.Speed = 0f;

        Until(() => GameObject.Find(effect), 15f);
        float x = GameObject.Find(effect).transform.position.x;
        // The effect must land nearer, in world x, to the foe at −4 than to the one at −2.
        Assert.True(System.Math.Abs(x - near.transform.position.x) < System.Math.Abs(x - far.transform.position.x));
    }

    [Fact]
    public void ThunderLightningOnAFoeThatFallsBeforeTheBoltLeavesNoBoltShowing()
    {
        Battle(35);
        Character foe = Unit(35), caster = Spawn(9, 4f);
        ThunderLightningSkillController thunder = caster.GetComponent<ThunderLightningSkillController>();

        // Waits until the bolt has a target, then kills that foe before the bolt lands.
        Until(() => thunder.target1);
        foe.GetComponent<Health>().Damage((int)foe.Data.CurrentHealth, Player);
        Play("wait 2");
        // The Lightning child must be hidden again.
        Assert.False(caster.transform.Find("Lightning").gameObject.activeSelf);
    }

    [Fact]
    public void ThunderMagicalDropsAnOrbThatStrikesTheFoe()
    {
        Battle(35);
        Character foe = Unit(35);
        Spawn(16, -6f);

        Until(() => GameObject.Find("orb"), 15f);
        // The orb lands above the foe, equal to it in x to one decimal place.
        Assert.Equal(foe.transform.position.x, GameObject.Find("orb").transform.position.x, 1);
        float health = foe.Data.CurrentHealth;
        // Its strike must take health within 0.6 s.
        Until(() => foe.Data.CurrentHealth < health, 0.6f);
    }

    [Fact]
    public void TimeGateSendsTheFoeBackUnseenThenReleasesIt()
    {
        Battle(35, 35);
        Spawn(30, -6f);

        Until(() => Foes(35).Any(f => Has(f, EnemyStates.CharacterStatus.TIMEGATE)), 15f);
        Character foe = Foes(35).First(f => Has(f, EnemyStates.CharacterStatus.TIMEGATE));
        // While gated the foe is hidden and off the enemy ground list, so nothing targets it.
        Assert.False(foe.GetComponent<MeshRenderer>().enabled);
        Assert.DoesNotContain(foe.transform, Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName]);
        float x = foe.transform.position.x;
        Play("wait 0.5");
        // Sent back, the foe moves toward greater x.
        Assert.True(foe.transform.position.x > x);
        Until(() => !Has(foe, EnemyStates.CharacterStatus.TIMEGATE), 2f);
        // Released within 2 s, the foe rejoins the ground list.
        Assert.Contains(foe.transform, Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName]);
    }

    [Fact]
    public void TimeGateBesideTheFoesTowerPicksNoTower()
    {
        Battle();
        Spawn(35, 7.5f, 10, CharacterData.KindOfEnemy.Enemy).Data.Speed = 0f;
        // A foe stands beside the enemy tower at 7.5 and the gate fires at every chance. The
        // output of 8 s of battle must then contain no "!".
        Spawn(30, 6f).GetComponentInChildren<TimeGateSkillInTarget>().RateActiveSkill = 100f;

        Assert.DoesNotContain("!", Play("wait 8"));
    }

    [Fact]
    public void TeleportToAFoeWaitsForOneInRange()
    {
        Battle();
        Character genie = Spawn(4, -6f);
        // With SupperTeleport off, the genie is expected to teleport only once a foe is in range.
        genie.GetComponent<TeleportSkillInTarget>().SupperTeleport = false;

        Play("wait 1");
        // With no foe yet, the collider stays on and no teleport has started.
        Assert.True(genie.GetComponent<Collider2D>().enabled);
        Character foe = Spawn(35, -2f, 1, CharacterData.KindOfEnemy.Enemy);
        // The collider turns off within 2 s as the teleport starts and back on within 1.2 s after,
        // and the genie ends beyond the foe's x.
        Until(() => !genie.GetComponent<Collider2D>().enabled, 2f);
        Until(() => genie.GetComponent<Collider2D>().enabled, 1.2f);
        Assert.True(genie.transform.position.x > foe.transform.position.x);
    }

    [Fact]
    public void TransformTurnsTheFoeIntoAHarmlessShapeForAWhile()
    {
        Battle(35);
        Character foe = Unit(35);
        Spawn(31, -6f);
        Spawn(34, -7f);

        Until(() => Has(foe, EnemyStates.CharacterStatus.TRANSFORMSHAPE), 15f);
        Assert.True(foe.transform.Find("Shape").gameObject.activeSelf);
        // The shaped foe is held in the Frozen state.
        Assert.Equal(EnemyStates.CharacterConditions.Frozen, foe.Data.State.CurrentState);
        Until(() => !Has(foe, EnemyStates.CharacterStatus.TRANSFORMSHAPE), 2.5f);
        // After at most 2.5 s the status ends and the shape is hidden.
        Assert.False(foe.transform.Find("Shape").gameObject.activeSelf);
    }

    [Fact]
    public void SideSwitchCopyTakesTheShapeOfAFoesCardAtItsOwnLevel()
    {
        // Against the bombers (card 8).
        Battle(8, 8);
        Character original = Spawn(40, -6f, 12);

        Until(() => original.GetComponent<CharacterCoppyController>().GetIDCharacterActive(), 5f);
        Character copy = original.GetComponent<CharacterCoppyController>().GetIDCharacterActive().GetComponent<Character>();
        Assert.Equal(Player, copy.Data.KindofEnemy);
        Assert.Equal(12, copy.Data.EnemyLevel);
        // Level entries are zero-based, so level 12 reads element 11.
        Assert.Equal(Gamemanager.Instance.DatalevelEnemy[copy.Data.IdEnemy][11].health, copy.Data.Health);
        Assert.Contains(copy.transform, Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName]);
        // The original leaves the player ground list, and its AI is switched off while the copy
        // fights.
        Assert.DoesNotContain(original.transform, Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName]);
        Assert.False(original.GetComponent<AiEnemyController>().enabled);
        Assert.Equal(8, copy.Data.IdEnemy);
        // The bombers blow themselves up among the player's units, the copy among them.
        Until(() => !Unit(8), 15f);
    }

    [Fact]
    public void ShadowCloneCallsAWeakerCopyOfItself()
    {
        Battle();
        Character caster = Spawn(7, -6f);

        Until(() => Foes(7).Length == 2, 3f);
        Character clone = Foes(7).First(c => c != caster);
        // The clone has half the caster's health and damage.
        Assert.Equal(caster.Data.Health / 2, clone.Data.Health);
        Assert.Equal(caster.Data.AttackDamge / 2, clone.Data.AttackDamge);
        Assert.Contains(clone.transform, Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName]);
        UntilDrop(Tower(CharacterData.KindOfEnemy.Enemy), (int)clone.Data.AttackDamge, 15f);
        // Still exactly two after the clone has fought, so no further copies appeared.
        Assert.Equal(2, Foes(7).Length);
    }

    [Fact]
    public void MultiArrowLooseSoulArrowsThatLandOnTheTarget()
    {
        Battle();
        Character tower = Tower(CharacterData.KindOfEnemy.Enemy), archer = Spawn(2, 4f);

        Until(() => GameObject.Find("SoulArrow"), 15f);
        GameObject soul = GameObject.Find("SoulArrow");
        float health = tower.Data.CurrentHealth;
        // Steps 0.02 s at a time until the arrow is gone, at most 150 steps (3 s), recording
        // health one step before it vanishes.
        for (int i = 0; soul; i++)
        {
            Assert.True(i < 150, "the soul arrow flies on");
            health = tower.Data.CurrentHealth;
            Play("wait 0.02");
        }
        // The arrow's landing took exactly the archer's damage.
        Assert.Equal(health - archer.Data.AttackDamge, tower.Data.CurrentHealth);
    }

    [Fact]
    public void MultiArrowVolleyRunsOnThoughAnEarlierVolleyEnds()
    {
        Battle();
        MultiArrowSkillInTarget skill = Spawn(2, -6f).GetComponent<MultiArrowSkillInTarget>();
        skill.RateActiveSkill = 100f;
        skill.CountSoulArrow = 10;
        // Its own attacks set nothing off here; the two volleys start as an attack starts them.
        skill.ActiveSkillPercent = 0f;
        // Raises the chance to 100 only for this call, so the skill fires once here and never from
        // its own attacks.
        System.Action fire = () => { skill.ActiveSkillPercent = 100f; skill.ActiveSkill(Player); skill.ActiveSkillPercent = 0f; };
        System.Func<GameObject[]> arrows = () => Object.FindObjectsOfType<Transform>().Where(c => c.name == "SoulArrow").Select(c => c.gameObject).ToArray();

        // A foe with 200 health: its volley ends after four arrows, 1.2 s on.
        Spawn(34, -2f, 1, CharacterData.KindOfEnemy.Enemy).Data.Speed = 0f;
        Play("wait 0.1");
        fire();
        // The first volley starts at about 0.1 s and ends near 1.3 s; the second starts at about
        // 0.5 s and runs to 2.5 s.
        Play("wait 0.3");
        // A nearer foe: the second volley shoots at it every 0.2 s for 2 s.
        Spawn(35, -4f, 10, CharacterData.KindOfEnemy.Enemy).Data.Speed = 0f;
        Play("wait 0.1");
        fire();
        Play("wait 1.2");
        GameObject[] seen = arrows();
        // At about 1.7 s, after the first volley has ended, new arrows must still appear within 1
        // s.
        Until(() => arrows().Except(seen).Any(), 1f);
    }

    [Fact]
    public void NecromancerRaisesSandMenBesideItself()
    {
        Battle(35);
        Character necromancer = Spawn(21, -6f);

        // Two sand men (card 10) must appear within 15 s, both on the player's side.
        Until(() => Foes(10).Length == 2, 15f);
        Assert.All(Foes(10), c => Assert.Equal(Player, c.Data.KindofEnemy));
    }

    [Fact]
    public void NecromancerSetToTheTowerRaisesSandMenAtItsSidesStartPoint()
    {
        Battle(35);
        Spawn(21, -6f).GetComponent<NecromancerSkillInTarget>().positionSpawn = NecromancerSkillInTarget.PositionSpawnNecromancer.Tower;

        Until(() => Foes(10).Length == 1, 15f);
        // Set to Tower, the sand man must appear within 0.5 of the player's start point.
        Assert.True((Foes(10)[0].transform.position - Gamemanager.Instance.StartPointPlayer).magnitude < 0.5f);
    }

    [Fact]
    public void OverRangerDrawsTheFoesShootersOntoItself()
    {
        Battle(2);
        Character archer = Unit(2), overRanger = Spawn(16, -7f);
        Spawn(34, -5f);

        Until(() => Has(archer, EnemyStates.CharacterStatus.OVERRANGE), 15f);
        Play("wait 0.1");
        // Once overranged, the archer must target the OverRanger.
        Assert.Equal(overRanger.transform, archer.GetComponent<AiEnemyController>()._target);
    }

    [Fact]
    public void SuperPaybackHitsAMeleeAttackerBackWithHalfItsBlow()
    {
        Battle(13);
        Character attacker = Unit(13);
        Spawn(38, 2f);

        // Half the attacker's damage comes back, so 50 gives 25.
        UntilDrop(attacker, (int)(attacker.Data.AttackDamge / 2));
    }

    [Theory]
    [InlineData(22)] // WinterIcecreamSkillInRange
    [InlineData(37)] // WinterIcecreamSkillInTarget
    public void WinterIceCreamPutsACrystalBeforeItThatStrikesTheFoe(int card)
    {
        Battle(18);
        Character caster = Spawn(card, -6f);

        Until(() => GameObject.Find("crystal"), 15f);
        GameObject crystal = GameObject.Find("crystal");
        // The crystal appears more than 3 units in front of the caster and is gone within 1 s
        // after striking.
        Assert.True(crystal.transform.position.x > caster.transform.position.x + 3f);
        Until(() => !crystal, 1f);
    }

    [Fact]
    public void WinterIceCreamInTargetRunsOnForItsTimeThoughAnEarlierRunEnds()
    {
        Battle();
        WinterIcecreamSkillInTarget skill = Spawn(37, -6f).GetComponent<WinterIcecreamSkillInTarget>();
        skill.RateActiveSkill = 100f;
        skill.ActiveTime = 3f;
        // Its own attacks set nothing off here; the two runs start as an attack starts them.
        skill.ActiveSkillPercent = 0f;
        System.Action fire = () => { skill.ActiveSkillPercent = 100f; skill.ActiveSkill(Player); skill.ActiveSkillPercent = 0f; };
        System.Func<GameObject[]> crystals = () => Object.FindObjectsOfType<Transform>().Where(c => c.name == "crystal").Select(c => c.gameObject).ToArray();

        // A foe with 200 health: its run ends after five strikes, 2.5 s on.
        Spawn(34, -3f, 1, CharacterData.KindOfEnemy.Enemy).Data.Speed = 0f;
        fire();
        Play("wait 1");
        // A nearer foe: the second run strikes it every 0.5 s for 3 s.
        Spawn(35, -5f, 10, CharacterData.KindOfEnemy.Enemy).Data.Speed = 0f;
        fire();
        Play("wait 2.3");
        GameObject[] seen = crystals();
        // The first run starts at 0 and ends at 2.5 s; the second starts at 1 s and lasts to 4 s.
        // At 3.3 s new crystals must still appear within 1.5 s.
        Until(() => crystals().Except(seen).Any(), 1.5f);
    }

    [Fact]
    public void WinterIceCreamFiresNoCrystalOnceItsCasterIsGone()
    {
        Battle(18);
        Character caster = Spawn(22, -6f);
        // A 3 s delay leaves time to kill the caster before the crystal would form.
        caster.GetComponent<WinterIcecreamSkillInRange>().TimeDelayCreateCrystal = 3f;

        Until(() => GameObject.Find("winterCream"), 15f);
        caster.GetComponent<Health>().Damage((int)caster.Data.CurrentHealth, CharacterData.KindOfEnemy.Enemy);
        Until(() => !caster, 3f);
        Assert.DoesNotContain("!", Play("wait 3"));
        // After the caster has died no crystal forms.
        Assert.Null(GameObject.Find("crystal"));
    }

    [Fact]
    public void BuccaneerBlastGoesOffWithAFoeInRangeAndKnocksItBack()
    {
        Battle(28);
        Character unit = Spawn(6, -6f);

        // Waits for the blast effect one unit above the caster.
        Until(() => Object.FindObjectsOfType<ActiveEffect>().Any(e => e.name == "Effect(Clone)" && (e.transform.position - unit.transform.position - Vector3.up).magnitude < 0.01f), 15f);
        Character foe = Unit(28);
        float x = foe.transform.position.x;
        // The foe must be pushed more than 0.3 toward greater x within 1.2 s.
        Until(() => foe.transform.position.x > x + 0.3f, 1.2f);
    }

    [Fact]
    public void CriticalHitsHalfAgainAsHard()
    {
        Battle();
        Character unit = Spawn(3, 7f);

        // A critical hit deals 1.5 times the damage, so 40 gives 60.
        UntilDrop(Tower(CharacterData.KindOfEnemy.Enemy), (int)(unit.Data.AttackDamge * 1.5f));
    }

    [Fact]
    public void MagicDefenceTakesLessFromBullets()
    {
        Battle(2);
        Character guard = Spawn(13, -2f);

        // Magic defence lets 70% of a bullet's damage through, so 30 gives 21.
        UntilDrop(guard, (int)(Unit(2).Data.AttackDamge * 0.7f));
    }
}
