using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Side = CharacterData.KindOfEnemy;

/// <summary>
/// The rules the units rest on, in the "Gameplay" scene as the host builds it, with units brought
/// on by Gamemanager's own spawn. The enemy plan is replaced by one whose first card comes late.
/// </summary>
public class BattleRulesTests : GameTest
{
    public override void Dispose()
    {
        var thrown = EngineLoop.Exceptions.ToArray();
        base.Dispose();
        Assert.Empty(thrown);
    }

    private static Gamemanager Battle()
    {
        StartInMenu();
        Play("click Canvas/WorldMap/Content/Island1", "wait 0.2", "click Canvas/RegionMap/Content/Region1/Levels/Level1", "wait 0.5");
        Gamemanager.Instance.Gameplan = new List<GamePlan> { new GamePlan(new[] { "1", "3", "1", "1000", "1" }) };
        Play("click Canvas/Preparation/Bottom/Fight", "wait 1");
        Assert.Equal("Gameplay", Scene);
        return Gamemanager.Instance;
    }

    /// <summary>A card's unit at level 1 on the ground at x; Player units walk toward +x, Enemy ones toward -x.</summary>
    private static Character Spawn(int id, float x, Side side)
    {
        var direction = side == Side.Player ? CharacterData.MovingDirection.Left : CharacterData.MovingDirection.Right;
        return Gamemanager.Instance.CreateGameObjectNecromancer(new Vector3(x, Host.Prefabs.Ground, 0f), id, 1, direction, side).GetComponent<Character>();
    }

    [Fact]
    public void DamageLowersHealthAndBarAUnitAtZeroDiesAndLeavesTheFieldAFallenTowerEndsTheBattle()
    {
        Gamemanager game = Battle();
        Character unit = Spawn(3, -6f, Side.Player);
        Play("wait 0.1");
        int full = unit.Data.Health;
        ProgressBar bar = unit.GetComponent<HealthBar>().Bar;

        unit.GetComponent<Health>().Damage(full / 4, Side.Enemy);
        Assert.Equal(full - full / 4, unit.GetComponent<Health>().CurrentHealth);
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal(0.75f, bar.ForegroundBar.fillAmount, 2);

        unit.GetComponent<Health>().Damage(full, Side.Enemy);
        Assert.Equal(EnemyStates.CharacterConditions.Dead, unit.Data.State.CurrentState);
        Assert.DoesNotContain(unit.transform, game.PlayerDataPosition[StaticDatagame.GroundName]);
        Assert.DoesNotContain(3, game.IdBattlePlayer);
        Play("wait 2");
        Assert.True(unit == null);

        Transform tower = game.GetTowerTranform(Side.Player);
        tower.GetComponent<Health>().Damage(tower.GetComponent<Character>().Data.Health, Side.Player);
        string end = Play("wait 2", "show Canvas/Top", "show Canvas/WinPanel");
        Assert.Contains("EnemyUI/Health: 0", end);
        Assert.Contains("WinPanel/Title: Victory", end);
    }

    [Fact]
    public void AStatusIsAddedCheckedAndRemoved()
    {
        Gamemanager game = Battle();
        Character frozen = Spawn(3, 4f, Side.Enemy), poisoned = Spawn(3, 6f, Side.Enemy);

        frozen.GetComponent<FrozenControllerCharacter>().Active(1f);
        Play("wait 0.1");
        float x = frozen.transform.position.x;
        Assert.True(game.CheckStatus(EnemyStates.CharacterStatus.FROZEN, frozen));
        Assert.False(game.CheckStatus(EnemyStates.CharacterStatus.FROZEN, poisoned));
        Play("wait 0.5");
        Assert.Equal(x, frozen.transform.position.x);
        Play("wait 0.6");
        Assert.False(game.CheckStatus(EnemyStates.CharacterStatus.FROZEN, frozen));
        Play("wait 0.5");
        Assert.True(frozen.transform.position.x < x);

        // Taken off by someone else, the poison stops before its time.
        float health = poisoned.Data.CurrentHealth;
        poisoned.GetComponent<PoisonSkillController>().Active(5f, 10f, Side.Player, 1f);
        Assert.True(game.CheckStatus(EnemyStates.CharacterStatus.POISON, poisoned));
        Play("wait 1.1");
        Assert.Equal(health - 10, poisoned.Data.CurrentHealth);
        game.RemoveStatus(EnemyStates.CharacterStatus.POISON, poisoned);
        Play("wait 2");
        Assert.Equal(health - 10, poisoned.Data.CurrentHealth);
    }

    [Fact]
    public void AUnitKilledWhileFrozenStaysStill()
    {
        Battle();
        Character unit = Spawn(3, 4f, Side.Enemy);
        unit.GetComponent<FrozenControllerCharacter>().Active(1f);
        Play("wait 0.1");

        unit.GetComponent<Health>().Damage(unit.Data.Health, Side.Player);
        Play("wait 0.1");
        Assert.Equal(EnemyStates.CharacterConditions.Dead, unit.Data.State.CurrentState);
        Assert.Equal(0f, unit.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale);

        // A tower falling while frozen falls as a tower, with no unit's death.
        Character tower = Gamemanager.Instance.GetTowerTranform(Side.Player).GetComponent<Character>();
        tower.GetComponent<FrozenControllerCharacter>().Active(1f);
        tower.GetComponent<Health>().Damage(tower.Data.Health, Side.Player);
        Assert.DoesNotContain("!", Play("wait 0.1"));
    }

    [Fact]
    public void ASkillFiresOnEveryTimetoActiveSkillThAttack()
    {
        // Card 13's Anti Damage (ActiveSkillPercent 50) fires on every 2nd attack; each firing puts
        // ANTIDAMAGE on the unit, taken off here after each blow so that the next one shows anew.
        Gamemanager game = Battle();
        Character unit = Spawn(13, 7f, Side.Player);
        AssertAntiDamageOnEverySecondBlow(game, unit);
    }

    /// <summary>ANTIDAMAGE comes with the 2nd and 4th of the unit's first four blows on the enemy tower.</summary>
    private static void AssertAntiDamageOnEverySecondBlow(Gamemanager game, Character unit)
    {
        Character tower = game.GetTowerTranform(Side.Player).GetComponent<Character>();
        var fired = new List<bool>();
        float health = tower.Data.CurrentHealth;
        for (int frame = 0; frame < 1000 && fired.Count < 4; frame++)
        {
            EngineLoop.RunFrame();
            if (tower.Data.CurrentHealth == health) continue;
            health = tower.Data.CurrentHealth;
            fired.Add(game.CheckStatus(EnemyStates.CharacterStatus.ANTIDAMAGE, unit));
            game.RemoveStatus(EnemyStates.CharacterStatus.ANTIDAMAGE, unit);
        }
        Assert.Equal(new[] { false, true, false, true }, fired);
    }

    [Fact]
    public void AnAttackCalledForMidSwingIsIgnoredTillTheSwingEnds()
    {
        // Ready again after 0.6 s of a 1 s swing: each blow is still one attack toward Anti Damage's every 2nd.
        Gamemanager game = Battle();
        Character unit = Spawn(13, 7f, Side.Player);
        unit.Data.CountDowntime = 0.6f;
        AssertAntiDamageOnEverySecondBlow(game, unit);
    }

    [Fact]
    public void TheAiTargetsTheNearestFoeAheadInItsLanesThenTheTower()
    {
        Gamemanager game = Battle();
        Character unit = Spawn(3, 0f, Side.Player);
        Spawn(3, -3f, Side.Enemy);
        Spawn(9, 2f, Side.Enemy);
        Character near = Spawn(3, 4f, Side.Enemy), far = Spawn(3, 7f, Side.Enemy);
        var ai = unit.GetComponent<AiEnemyController>();

        Play("wait 0.1");
        Assert.Equal(near.transform, ai._target);

        near.GetComponent<Health>().Damage(near.Data.Health, Side.Player);
        Play("wait 0.1");
        Assert.Equal(far.transform, ai._target);

        far.GetComponent<Health>().Damage(far.Data.Health, Side.Player);
        Play("wait 0.1");
        Assert.Equal(game.GetTowerTranform(Side.Player), ai._target);
    }
}
