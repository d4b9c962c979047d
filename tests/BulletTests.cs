/*
 * Battle scenarios for projectiles, damage zones and mutating arrows. Each test starts a battle
 * with the foe ids it needs, takes a foe with Unit and adds its own side's units with Spawn. It
 * then steps play with Until or Play and reads health, speed, state, position and the
 * Gamemanager's ground lists. Some tests first set fields on a zone or arrow, or deal damage
 * directly, to force one case.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BulletTests : BattleTest
{
    /// <summary>Each shooter's bullet kind flies to a foe walking up and hurts it from afar.</summary>
    [Theory]
    [InlineData(2)]  // arrow (ArrowBulletController)
    [InlineData(6)]  // cannonball (BallisticsBulletController)
    [InlineData(16)] // ice burst (IceBrustBulletController)
    [InlineData(9)]  // magic ball (MagicButtletController)
    [InlineData(21)] // tomato (TomatoBulletController)
    [InlineData(18)] // stone (ProjectileMotionController)
    [InlineData(15)] // homing (FinalTargetBulletController, DamageOnTouchFinalBullet)
    public void ShotsFlyToTheFoeAndHurtIt(int shooter)
    {
        Battle(28);
        // The hit only counts if it lands while more than 3 units still separate shooter and foe.
        Character foe = Unit(28), unit = Spawn(shooter, -6f);

        Until(() => Hurt(foe));
        Assert.True(foe.transform.position.x - unit.transform.position.x > 3f);
        // The foe must have lost at least one full AttackDamge of the shooter, not part of one.
        Assert.True(foe.Data.Health - foe.Data.CurrentHealth >= unit.Data.AttackDamge);
    }

    [Fact]
    public void FrostStoneSlowsPoisonsAndFreezesForAWhile()
    {
        Battle(28);
        Character foe = Unit(28);
        Spawn(37, -6f);

        Until(() => Hurt(foe));
        // The test treats 1.5 as the foe's normal speed: below it while slowed, and back to
        // exactly 1.5 once the effects end.
        Assert.True(foe.Data.Speed < 1.5f);
        Assert.True(Gamemanager.Instance.CheckStatus(EnemyStates.CharacterStatus.POISON, foe));
        Assert.Equal(EnemyStates.CharacterConditions.Frozen, foe.Data.State.CurrentState);
        // While frozen the foe must not move: its x is sampled, 0.3 s are played, and x must be
        // unchanged.
        float x = foe.transform.position.x;
        Play("wait 0.3");
        Assert.Equal(x, foe.transform.position.x);
        Until(() => foe.Data.State.CurrentState != EnemyStates.CharacterConditions.Frozen && foe.Data.Speed == 1.5f, 0.5f);
    }

    [Fact]
    public void ContinuousZoneKeepsBurningWhatStandsInIt()
    {
        Battle(35);
        Character foe = Unit(35), wrath = Spawn(24, -6f);
        var drops = new System.Collections.Generic.List<float>();
        float last = foe.Data.CurrentHealth;

        // A drop is recorded only when health fell since the previous poll, so each entry is one
        // damage tick; polling stops at four.
        Until(() =>
        {
            if (foe.Data.CurrentHealth < last) drops.Add(last - foe.Data.CurrentHealth);
            last = foe.Data.CurrentHealth;
            return drops.Count >= 4;
        });
        // The first drop is left out; of the remaining three, at least two must be below one full
        // hit of unit 24.
        Assert.True(drops.Skip(1).Count(d => d < wrath.Data.AttackDamge) >= 2);
    }

    [Fact]
    public void AFoesCooldownCuttingZoneBurnsWithNoCardOfItsOwn()
    {
        Battle(24);
        var zone = Unit(24).GetComponentInChildren<DamageOnTouchContinuous>(true);
        zone.IsHasEffectReduceCooldown = true;
        zone.TimeReduceCooldownPerAtacckCoutinous = 1f;
        Character unit = Spawn(13, -4f);

        // The expected loss is the attack cut by QuantityDecreases percent and truncated:
        // AttackDamge 50 with QuantityDecreases 20 gives (int)(50 * 0.8) = 40.
        UntilDrop(unit, (int)(Unit(24).Data.AttackDamge * (1 - zone.QuantityDecreases / 100f)));
    }

    [Fact]
    public void SecondHitZoneStrikesAgainEverySwing()
    {
        Battle(28);
        Character foe = Unit(28), unit = Spawn(3, -6f);

        // A destroyed Unity object compares as false, so this runs until unit 3 kills the foe
        // while keeping some health.
        Until(() => !foe);
        Assert.True(unit.Data.CurrentHealth > 0);
    }

    [Fact]
    public void MutantArrowsOfBothSidesLeaveEachUnitListedOnceAndFacingItsWay()
    {
        Battle(33, 33);
        Spawn(33, -7f);
        Spawn(33, -8f);

        // Runs 250 steps of 0.1 s over both sides' merged ground lists, checking that no transform
        // appears twice and that each id-33 unit faces its way.
        for (float t = 0f; t < 25f; t += 0.1f)
        {
            Play("wait 0.1");
            var listed = Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName].Concat(Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName]).ToList();
            Assert.True(listed.Count == listed.Distinct().Count(), "listed twice at " + t);
            Assert.All(listed.Select(u => u.GetComponent<Character>()).Where(c => c.Data.IdEnemy == 33), c => Assert.Equal(c.Data.Direction == CharacterData.MovingDirection.Left, c.transform.localScale.x > 0));
        }
    }

    [Fact]
    public void MutantArrowLandingOnAFallingFoeLeavesItOutOfTheLists()
    {
        Battle(28);
        Character foe = Unit(28);
        Spawn(33, -6f);

        // Steps in 0.02 s until the first MutantArrow clone exists, failing after 10 s.
        for (float t = 0f; !GameObject.Find("MutantArrow(Clone)"); t += 0.02f)
        {
            Assert.True(t < 10f);
            Play("wait 0.02");
        }
        // The live arrow's RateMutane is set to 100 and the foe is then dealt damage equal to its
        // current health.
        GameObject.Find("MutantArrow(Clone)").GetComponent<MutaneOnTouch>().RateMutane = 100f;
        foe.GetComponent<Health>().Damage((int)foe.Data.CurrentHealth, CharacterData.KindOfEnemy.Player);
        Until(() => !foe, 3f);
        // Every entry left in either list must still be a live object.
        Assert.All(Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName].Concat(Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName]), u => Assert.True(u));
    }

    [Fact]
    public void MutantArrowTurnsAFoeToItsSideForAWhile()
    {
        Battle(28, 28, 28);
        Spawn(33, -6f);
        // Gathered once by IdEnemy, so a foe can still be tracked after its side changes.
        var foes = Object.FindObjectsOfType<Character>().Where(c => c.Data.IdEnemy == 28).ToList();

        Until(() => foes.Any(f => f && f.Data.KindofEnemy == CharacterData.KindOfEnemy.Player));
        Character turned = foes.First(f => f && f.Data.KindofEnemy == CharacterData.KindOfEnemy.Player);
        Assert.Contains(turned.transform, Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName]);
        Assert.True(turned.Data.AttackDamge < 30f);
        // The turned foe must then either die or return to the Enemy side.
        Until(() => !turned || turned.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy, 4f);
    }
}
