/*
 * BattleTest opens level 1 from the world map, replaces the enemy's plan before Fight is clicked,
 * and offers helpers to spawn units as the game does, find units and towers, and step the battle
 * in fixed waits while failing on any "!" in the Play output. Each UnitKindTests case starts a
 * battle with zero or one enemy card, spawns one player unit kind by id, often tunes a field on
 * one of its components, then steps the battle until that kind's behaviour shows or a time limit
 * fails the test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A battle opened from the map (level 1) with the enemy's plan set to the cards a test wants,
/// and player units brought on as the game's own spawns do.
/// </summary>
public abstract class BattleTest : GameTest
{
    /// <summary>The enemy plays each card once, at once (as its energy allows), then waits.</summary>
    protected static Gamemanager Battle(params int[] enemyCards)
    {
        StartInMenu();
        Play("click Canvas/WorldMap/Content/Island1", "wait 0.2", "click Canvas/RegionMap/Content/Region1/Levels/Level1", "wait 0.5");
        // The plan is set after the level loads but before Fight, so the battle starts with it;
        // for example, Battle(28) gives card 28 at delay 0, then card 1 at delay 1000.
        Gamemanager.Instance.Gameplan = enemyCards.Select(id => Plan(id, 0)).Append(Plan(1, 1000)).ToList();
        Play("click Canvas/Preparation/Bottom/Fight", "wait 0.1");
        return Gamemanager.Instance;
    }

    private static GamePlan Plan(int id, int delay)
    {
        // The id goes in the second field and the delay in the fourth; the other three fields are
        // fixed at "1".
        return new GamePlan(new[] { "1", id.ToString(), "1", delay.ToString(), "1" });
    }

    /// <summary>A unit of the given side (the player's unless told), brought on as the game's own spawns do.</summary>
    protected static Character Spawn(int id, float x, int level = 1, CharacterData.KindOfEnemy side = CharacterData.KindOfEnemy.Player)
    {
        // The player side gets MovingDirection.Left and any other side Right; the unit stands at
        // ground height.
        var direction = side == CharacterData.KindOfEnemy.Player ? CharacterData.MovingDirection.Left : CharacterData.MovingDirection.Right;
        return Gamemanager.Instance.CreateGameObjectNecromancer(new Vector3(x, Host.Prefabs.Ground, 0f), id, level, direction, side).GetComponent<Character>();
    }

    protected static Character Unit(int id, CharacterData.KindOfEnemy side = CharacterData.KindOfEnemy.Enemy)
    {
        // This searches the live scene and returns null when nothing matches; unlike Spawn, the
        // side defaults to Enemy.
        return UnityEngine.Object.FindObjectsOfType<Character>().FirstOrDefault(c => c.Data.IdEnemy == id && c.Data.KindofEnemy == side);
    }

    protected static Character Tower(CharacterData.KindOfEnemy side)
    {
        // The side is flipped before asking, so Tower(Enemy) passes Player to GetTowerTranform.
        return Gamemanager.Instance.GetTowerTranform(side == CharacterData.KindOfEnemy.Player ? CharacterData.KindOfEnemy.Enemy : CharacterData.KindOfEnemy.Player).GetComponent<Character>();
    }

    protected static bool Hurt(Character c)
    {
        // True once health is below its maximum; a unit healed back to full reads as unhurt.
        return c.Data.CurrentHealth < c.Data.Health;
    }

    /// <summary>Runs the battle frame by frame until c loses exactly amount of health in one frame; no fault may show meanwhile.</summary>
    protected static void UntilDrop(Character c, int amount, float seconds = 10f)
    {
        // Holds each per-frame loss, truncated to int; the loop ends only when one frame's loss
        // equals amount exactly, so a loss split over two frames does not count.
        var seen = new System.Collections.Generic.List<int>();
        for (float t = 0f, last = c.Data.CurrentHealth; !seen.Contains(amount); t += 0.02f)
        {
            // The bare c uses Unity's object test, so a destroyed character fails as well as a
            // timeout.
            Assert.True(t < seconds && c, "no drop of " + amount + " within " + seconds + " s, only " + string.Join(",", seen));
            Assert.DoesNotContain("!", Play("wait 0.02"));
            // For example, last 100 and now 88 adds 12; last is then reset, so losses are counted
            // per frame, not summed.
            if (c.Data.CurrentHealth < last) seen.Add((int)(last - c.Data.CurrentHealth));
            last = c.Data.CurrentHealth;
        }
    }

    /// <summary>Lets the battle run a tenth of a second at a time until done holds; no fault may show meanwhile.</summary>
    protected static void Until(Func<bool> done, float seconds = 10f)
    {
        // With the default 10 s this allows about a hundred 0.1 s waits before the assert fails.
        for (float t = 0f; !done(); t += 0.1f)
        {
            Assert.True(t < seconds, "not within " + seconds + " s");
            Assert.DoesNotContain("!", Play("wait 0.1"));
        }
    }
}

public class UnitKindTests : BattleTest
{
    private const CharacterData.KindOfEnemy Player = CharacterData.KindOfEnemy.Player;

    [Fact]
    public void PlainUnitsWalkUpFightAndTheWinnerMarchesOnTheTower()
    {
        Battle(28);
        // Unit(28) is the enemy from the plan; the player unit starts at x = -6.
        Character foe = Unit(28), unit = Spawn(34, -6f);

        // !foe holds once the enemy object is destroyed.
        Until(() => !foe);
        Assert.IsType<NoneSkillOrSkillNotActive>(unit.EnemySkillController);
        Assert.True(Hurt(unit));
        Assert.True(unit.transform.position.x > -2f);
        Until(() => Hurt(Tower(CharacterData.KindOfEnemy.Enemy)));
    }

    [Fact]
    public void JumperLeapsAtAFoeStillOutOfReachKnocksItBackAndLandsARangeFurther()
    {
        Battle(28);
        Character foe = Unit(28), jumper = Spawn(20, -6f);
        jumper.GetComponent<BuccannerBlastSkillInRange>().RateActiveSkill = 100f;

        Until(() => jumper.Data.State.CurrentState == EnemyStates.CharacterConditions.Attack);
        // The attack starts while the gap is still wider than the jumper's reach, so it must be
        // the leap, not a plain swing.
        Assert.True(foe.transform.position.x - jumper.transform.position.x > jumper.Data.AttackRange);
        float x = jumper.transform.position.x, pushed = foe.transform.position.x;
        // The leap's skill call knocks the foe back as the leap starts.
        Until(() => foe.transform.position.x > pushed + 0.3f, 1.2f);
        // The landing must be at least one AttackRange past where the leap started, within 2 s.
        Until(() => jumper.transform.position.x >= x + jumper.Data.AttackRange, 2f);
    }

    [Fact]
    public void JumpersLeapLastsItsOwnClip()
    {
        Battle();
        Character jumper = Spawn(20, 0f);
        Play("wait 0.02");
        var clips = jumper.GetComponent<AnimationController>();
        // The Skill clip is set to 2 s, so the measured leap time can be checked against a known
        // length.
        clips.AnimationDuration[Array.IndexOf(clips.AnimationName, "Skill")] = 2f;

        Until(() => jumper.Data.State.CurrentState == EnemyStates.CharacterConditions.Attack);
        float t = 0f, x = jumper.transform.position.x;
        // The leap ends with its step forward of a whole range in one frame.
        for (; jumper.transform.position.x - x < 1f; t += 0.02f)
        {
            Assert.True(t < 3f);
            x = jumper.transform.position.x;
            Play("wait 0.02");
        }
        // The window allows for 0.02 s steps around the 2 s clip.
        Assert.InRange(t, 1.9f, 2.2f);
    }

    [Fact]
    public void JumperSwingingAtAFoeInReachNeitherLeapsNorSkipsAheadMidSwing()
    {
        Battle();
        Character jumper = Spawn(20, 6.5f), foe = Spawn(28, 7.5f, side: CharacterData.KindOfEnemy.Enemy);
        // Ready again halfway through its swing, when the foe has fallen and the tower stands in its leap band.
        jumper.Data.CountDowntime = 0.6f;

        Until(() => jumper.Data.State.CurrentState == EnemyStates.CharacterConditions.Attack);
        // Full health is dealt as damage credited to the player, so the foe falls mid-swing.
        foe.GetComponent<Health>().Damage(foe.Data.Health, Player);
        for (float t = 0f, x = jumper.transform.position.x; t < 1.5f; t += 0.02f, x = jumper.transform.position.x)
        {
            Play("wait 0.02");
            // Any step of 0.5 or more in one frame would mean a leap or skip during the swing.
            Assert.True(jumper.transform.position.x - x < 0.5f);
        }
        // After the swing the jumper must still go on to hurt the tower.
        Until(() => Hurt(Tower(CharacterData.KindOfEnemy.Enemy)), 3f);
    }

    [Fact]
    public void MinerTravelsBuriedAndSurfacesBesideItsFoe()
    {
        Battle(28);
        Character foe = Unit(28), miner = Spawn(32, -6f);
        Play("wait 0.5");

        // While buried the miner is left out of the player ground list, and its collider is off.
        Assert.DoesNotContain(miner.transform, Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName]);
        Assert.False(miner.GetComponent<Collider2D>().enabled);
        // It must outrun walking: for example, at speed 2 it must pass -6 + 2 × 0.5 × 1.2 = -4.8
        // after 0.5 s.
        Assert.True(miner.transform.position.x > -6f + miner.Data.Speed * 0.5f * 1.2f);
        Until(() => miner.GetComponent<Collider2D>().enabled);
        Assert.Contains(miner.transform, Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName]);
        // It surfaces between one and three of its ranges short of the foe.
        Assert.InRange(foe.transform.position.x - miner.transform.position.x, miner.Data.AttackRange, miner.Data.AttackRange * 3f);
        Until(() => !foe);
    }

    [Fact]
    public void BarrelRollsUpAndBeatsItsFoe()
    {
        Battle(28);
        Character foe = Unit(28), barrel = Spawn(19, -6f);

        // One frame's loss must equal the barrel's damage, truncated, so a single full hit is
        // required.
        UntilDrop(foe, (int)barrel.Data.AttackDamge);
        Until(() => !foe);
        Assert.True(barrel.Data.CurrentHealth > 0);
    }

    [Fact]
    public void BarrelWithALeapBandRollsInOnceThenFightsOn()
    {
        Battle();
        Character barrel = Spawn(19, 0f), tower = Tower(CharacterData.KindOfEnemy.Enemy);
        // RangeCanMove is widened to 3, so the barrel starts its attack from more than twice its
        // range away.
        barrel.GetComponent<AiEnemyControllerExtendBarrel>().RangeCanMove = 3f;

        Until(() => barrel.Data.State.CurrentState == EnemyStates.CharacterConditions.Attack);
        Assert.True(tower.transform.position.x - barrel.transform.position.x > barrel.Data.AttackRange * 2f);
        Until(() => Hurt(tower), 5f);
    }

    [Fact]
    public void SummonerKeepsOneElementalThatSpendsItselfOnItsFirstBlow()
    {
        Battle(35);
        Character foe = Unit(35), summoner = Spawn(38, -6f);
        Play("wait 0.5");

        // The elemental is a player-side unit with id 12.
        Character elemental = Unit(12, Player);
        // Single counts id 12 on either side, so exactly one elemental may exist.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Character>(), c => c.Data.IdEnemy == 12);
        // Destroyed after its blow, which must have hurt the foe; a new one must come within 6 s.
        Until(() => !elemental);
        Assert.True(Hurt(foe));
        Until(() => Unit(12, Player), 6f);
    }

    [Fact]
    public void GenieTeleportsBeforeTheFoesTowerAndStrikesIt()
    {
        Battle();
        Character genie = Spawn(4, -6f), tower = Tower(CharacterData.KindOfEnemy.Enemy);

        // The collider is off during the teleport and must come back within 1.2 s at x beyond 7.
        Until(() => !genie.GetComponent<Collider2D>().enabled, 2f);
        Until(() => genie.GetComponent<Collider2D>().enabled, 1.2f);
        Assert.True(genie.transform.position.x > 7f);
        Until(() => Hurt(tower), 3f);
    }

    [Fact]
    public void GenieComesBackFromTheTeleportWithItsHealthBar()
    {
        Battle();
        Character genie = Spawn(4, -6f);

        Until(() => !genie.GetComponent<Collider2D>().enabled, 2f);
        Until(() => genie.GetComponent<Collider2D>().enabled, 1.2f);
        // The health bar object must be active again once the collider returns.
        Assert.True(genie.GetComponent<TeleportSkillController>().HealthBarObject.activeSelf);
    }

    [Fact]
    public void InvisibleDasherSlipsPastUntargetableAndFightsOn()
    {
        Battle(28);
        Character foe = Unit(28), dasher = Spawn(14, -6f);

        // While invisible the dasher is untargetable and left out of the ground list.
        Until(() => !dasher.GetComponent<Collider2D>().enabled);
        Assert.DoesNotContain(dasher.transform, Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName]);
        float x = dasher.transform.position.x;
        Until(() => dasher.GetComponent<Collider2D>().enabled, 2f);
        // It must cover at least 3 units while hidden.
        Assert.True(dasher.transform.position.x >= x + 3f);
        Until(() => !foe);
    }

    [Fact]
    public void InvisibleDashEndsWhenItsTimeIsUpShortOfItsStopPoint()
    {
        Battle(28);
        Character dasher = Spawn(14, -6f);
        // A 20-unit stop point cannot be reached, so the dash must end on its timer within 2.2 s.
        dasher.GetComponent<AttackControllerCharacterExtendInvisiable>().DistanceMoveWhileInvisible = 20f;
        float speed = dasher.Data.Speed;

        Until(() => !dasher.GetComponent<Collider2D>().enabled);
        Until(() => dasher.GetComponent<Collider2D>().enabled, 2.2f);
        Assert.Contains(dasher.transform, Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName]);
        // Both checks show the dash fully undone: the dasher is back in the ground list at its
        // starting speed.
        Assert.Equal(speed, dasher.Data.Speed);
    }

    [Fact]
    public void SandManWalksUnseenToTheFoesTowerAndCrumbles()
    {
        Battle(28);
        Character sand = Spawn(10, -6f);
        Play("wait 0.1");

        // The sand man is absent from the ground list from its first 0.1 s on.
        Assert.DoesNotContain(sand.transform, Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName]);
        Until(() => !sand, 15f);
        // The enemy unit must be untouched, and no player battle ids may remain.
        Assert.False(Hurt(Unit(28)));
        Assert.Equal(0, Gamemanager.Instance.IdBattlePlayer.Count);
    }

    [Fact]
    public void WrathfulUnitRagesFasterAndHarderThenCalmsDown()
    {
        Battle(28);
        Character foe = Unit(28), wrath = Spawn(24, -6f);
        // The base values are taken before the rage starts, so both later checks compare against
        // them exactly.
        float speed = wrath.Data.Speed, damage = wrath.Data.AttackDamge;

        Until(() => wrath.Data.Speed > speed);
        Assert.True(wrath.Data.AttackDamge > damage);
        Until(() => !foe, 3f);
        // After the foe falls, speed and damage must return exactly to their base values within 3
        // s.
        Until(() => wrath.Data.Speed == speed, 3f);
        Assert.Equal(damage, wrath.Data.AttackDamge);
    }

    [Fact]
    public void WrathfulUnitsLingeringBlowsSpareATeammateInItsReach()
    {
        Battle();
        Character mate = Spawn(13, -5f);
        Spawn(24, -6f);
        // A foe that deals nothing; met after the teammate's own hit box, which swings inside the wrathful's box.
        Character foe = Spawn(13, 0f, side: CharacterData.KindOfEnemy.Enemy);
        // With zero damage from the foe, any loss on the mate can only come from the wrathful's
        // blows.
        foe.Data.AttackDamge = 0;

        // This waits for health to reach zero, not for the object to be destroyed.
        Until(() => foe.Data.CurrentHealth <= 0);
        Assert.False(Hurt(mate));
    }

    [Fact]
    public void SuicideBomberBlowsItselfUpAmongItsFoes()
    {
        Battle(35);
        Character foe = Unit(35), bomber = Spawn(8, -6f);

        // The bomber is deactivated rather than destroyed, and the wait lets the blast land.
        Until(() => !bomber.gameObject.activeSelf);
        Play("wait 1");
        // The foe must have lost at least the skill's DamageCaused plus the bomber's own attack
        // damage.
        Assert.True(foe.Data.Health - foe.Data.CurrentHealth >= bomber.GetComponent<SuicideBombingSkillInRange>().DamageCaused + bomber.Data.AttackDamge);
        Assert.DoesNotContain(bomber.transform, Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName]);
    }

    [Fact]
    public void SuicideBombLandingWithNoFoeInReachBangsOnce()
    {
        Battle(35);
        Spawn(8, -6f);
        // The bomber's own blast fells the foe before the bomb lands.
        Unit(35).Data.CurrentHealth = 50;
        BoommController bomb = null;
        AudioClip bang = AudioClip.Create("Bang", 1f);

        // The assignment inside the lambda keeps the bomb once it is found.
        Until(() => bomb = UnityEngine.Object.FindObjectOfType<BoommController>());
        // A unique clip lets the test count how many sources play this bomb's bang.
        bomb.clip = bang;
        Until(() => !bomb, 1f);
        // Exactly one source may hold the clip, so the bang plays once.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.clip == bang);
    }

    [Fact]
    public void SuicideBomberWithLingeringDamageBurnsItsFoeDown()
    {
        Battle(35);
        Character foe = Unit(35), bomber = Spawn(8, -6f);
        // With IsCauseDamage on, the foe must be dead by the time the bomber is gone.
        bomber.GetComponent<SuicideBombingSkillInRange>().IsCauseDamage = true;

        Until(() => !bomber.gameObject.activeSelf);
        Assert.True(foe.Data.CurrentHealth <= 0);
    }

    [Fact]
    public void BalloonFliesOverGroundFightersItCanStrikeAndTheyCannot()
    {
        Battle(28);
        Character foe = Unit(28), balloon = Spawn(39, -6f);

        Until(() => Hurt(Tower(CharacterData.KindOfEnemy.Enemy)));
        Assert.True(Hurt(foe));
        // The foe still standing behind the balloon shows the balloon passed over it unhurt.
        Assert.True(foe.transform.position.x < balloon.transform.position.x);
        Assert.False(Hurt(balloon));
    }

    [Fact]
    public void TempFixUnitMarchesOnWithoutFighting()
    {
        Battle(28);
        Character foe = Unit(28), marcher = Spawn(35, -6f);

        // The marcher must get 2 units past the foe without hurting it.
        Until(() => marcher.transform.position.x > foe.transform.position.x + 2f);
        Assert.False(Hurt(foe));
    }

    [Fact]
    public void SupporterHealsAndUsesItsSkillOnlyWhileAnAllyStandsNearIt()
    {
        Battle();
        Character tower = Tower(CharacterData.KindOfEnemy.Enemy), supporter = Spawn(31, 4f);

        Until(() => Hurt(tower));
        Play("wait 4");
        // With no ally near, the tower must still lack TRANSFORMSHAPE 4 s after first being hurt.
        Assert.False(Gamemanager.Instance.CheckStatus(EnemyStates.CharacterStatus.TRANSFORMSHAPE, tower));
        Character ally = Spawn(34, 3f);
        // The compound assignment halves the ally's health and keeps that value as half.
        float half = ally.Data.CurrentHealth /= 2;
        Until(() => ally.Data.CurrentHealth > half, 15f);
        // The first heal must add exactly the supporter's AttackDamge; for example, 100 halved to
        // 50 becomes 50 plus that damage.
        Assert.Equal(half + supporter.Data.AttackDamge, ally.Data.CurrentHealth);
        Until(() => Gamemanager.Instance.CheckStatus(EnemyStates.CharacterStatus.TRANSFORMSHAPE, tower), 15f);
    }
}
