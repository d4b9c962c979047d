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
        Gamemanager.Instance.Gameplan = enemyCards.Select(id => Plan(id, 0)).Append(Plan(1, 1000)).ToList();
        Play("click Canvas/Preparation/Bottom/Fight", "wait 0.1");
        return Gamemanager.Instance;
    }

    private static GamePlan Plan(int id, int delay)
    {
        return new GamePlan(new[] { "1", id.ToString(), "1", delay.ToString(), "1" });
    }

    protected static Character Spawn(int id, float x, int level = 1)
    {
        return Gamemanager.Instance.CreateGameObjectNecromancer(new Vector3(x, Host.Prefabs.Ground, 0f), id, level, CharacterData.MovingDirection.Left, CharacterData.KindOfEnemy.Player).GetComponent<Character>();
    }
}

public class UnitKindTests : BattleTest
{
}
