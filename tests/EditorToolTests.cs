/*
 * Runs editor-style menu commands through the host prompt against live scene objects. It generates
 * and clears DOTween punch animations from named templates, sets card counts with the cheat tool,
 * sways the tutorial hand and tints a spawned unit's skeleton. One test instead opens the Test
 * scene and watches its spawner's arrows. Rejected commands print a line starting with "! ", so
 * most steps assert that "!" is absent.
 */
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using Xunit;

public class EditorToolTests : GameTest
{
    [Fact]
    public void TheEditorsMenuItemsGenerateAndClearPunchesSetCardCountsAndSwayTheGuidesHand()
    {
        // Saving the tutorial step as Map1 makes the start land in MenuTutorial.
        PlayerPrefs.SetString(StaticDatagame.Tutorials + "Step", "Map1");
        StartGame();
        Assert.Equal("MenuTutorial", Scene);
        GameObject bonus = Host.Commands.Find("Canvas/Header/DailyBonus");

        // Clearing first leaves only what Generate adds from the chosen template. That is a
        // PunchPosition then a PunchScale, both with the id punposdlb, with the position punch
        // ending 40 units left.
        Assert.DoesNotContain("!", Play("menu Canvas/Header/DailyBonus Clear"));
        Assert.Empty(bonus.GetComponents<DOTweenAnimation>());
        Assert.DoesNotContain("!", Play("menu Canvas/Header/DailyBonus template PunchSlideSimpleLeftFast", "menu Canvas/Header/DailyBonus Generate"));
        DOTweenAnimation[] punches = bonus.GetComponents<DOTweenAnimation>();
        Assert.Equal(new[] { DOTweenAnimationType.PunchPosition, DOTweenAnimationType.PunchScale }, punches.Select(p => p.animationType));
        Assert.All(punches, p => Assert.Equal("punposdlb", p.id));
        Assert.Equal(new Vector3(-40f, 0f, 0f), punches[0].endValueV3);

        // The header brings the icon back with its punch: it swings left and comes back.
        Play("click Canvas/WorldMap/Content/Island1", "wait 0.5", "click Canvas/Header/Back", "wait 0.15");
        // Shortly after the header returns, the icon is left of its rest point. Half a second
        // later it is back at x 0.
        Assert.True(bonus.transform.localPosition.x < -1f);
        Play("wait 0.5");
        Assert.Equal(0f, bonus.transform.localPosition.x, 3);

        // The expected prefs show cards 1 and 6 at 42, card 7 at 500 and no key at all for card 8.
        string prefs = Play("menu ToolCheat SET-UP", "menu ToolCheat IdEnemy Enemy7", "menu ToolCheat SET-UP",
            "menu ToolCheat NumberCardHave 42", "menu ToolCheat SET-UP-FULL", "prefs");
        Assert.Contains("EnemyCard1 = 42", prefs);
        Assert.Contains("EnemyCard6 = 42", prefs);
        Assert.Contains("EnemyCard7 = 500", prefs);
        Assert.DoesNotContain("EnemyCard8", prefs);

        Transform hand = Host.Commands.Find("MenuTutorialController/Profile").GetComponent<ProfileController>().hand.transform;
        // The t command leaves the hand at a small negative z angle, which Unity reports wrapped
        // into the 350 to 358 range.
        Play("menu MenuTutorialController/Profile t", "wait 0.25");
        Assert.InRange(hand.localEulerAngles.z, 350f, 358f);
    }

    [Fact]
    public void EachPunchTemplateMovesTheWayItIsNamed()
    {
        StartInMenu();
        GameObject bonus = Host.Commands.Find("Canvas/Header/DailyBonus");
        foreach (var (template, move) in new[] { ("PunchSlideGrowLeft", new Vector3(-40f, 0f, 0f)), ("PunchSlideGrowRight", new Vector3(40f, 0f, 0f)),
            ("PunchOrganicBlowDown", new Vector3(0f, -10f, 0f)), ("PunchOrganicBlowUp", new Vector3(0f, 10f, 0f)) })
        {
            Assert.DoesNotContain("!", Play("menu Canvas/Header/DailyBonus Clear", "menu Canvas/Header/DailyBonus template " + template, "menu Canvas/Header/DailyBonus Generate"));
            // Clearing before each template puts its position punch at index 0. Left and right
            // slide 40 units; the organic blows move 10 down or up.
            Assert.Equal(move, bonus.GetComponents<DOTweenAnimation>()[0].endValueV3);
        }
    }

    [Fact]
    public void TheTestScenesSpawnerFiresAnArrowEverySecondThatLandsOnTheTarget()
    {
        Host.Player.Open("Test");
        float target = Host.Commands.Find("Target").transform.position.x;

        // At half a second the one arrow is high in its arc. At 1.1 seconds it has landed within
        // half a unit of the target and a second arrow exists. Two seconds later there are four.
        MovingTest first = Object.FindObjectsOfType<MovingTest>().Single();
        Play("wait 0.5");
        Assert.True(first.transform.position.y > 10f);
        Play("wait 0.6");
        Assert.Equal(2, Object.FindObjectsOfType<MovingTest>().Length);
        Assert.InRange(first.transform.position.x, target - 0.5f, target + 0.5f);
        Assert.InRange(first.transform.position.y, -1f, 1f);
        Play("wait 2");
        Assert.Equal(4, Object.FindObjectsOfType<MovingTest>().Length);
    }

    [Fact]
    public void ChangeTintsTheUnitsSkeletonWithItsColor()
    {
        StartInMenu();
        UserData user = Gamemanager.Instance.UserData;
        user.AddNewCard(7, 0);
        user.BattleDeck[user.CurrentBattleDeck][0] = 7;
        Play("click Canvas/WorldMap/Content/Island1", "wait 0.2", "click Canvas/RegionMap/Content/Region1/Levels/Level1", "wait 0.5",
            "click Canvas/Preparation/Bottom/Fight", "wait 1", "drag Canvas/MainGamePlay/Cards/Card0 300 500");
        var tint = Object.FindObjectOfType<ChangeColorSpineRuntime>();
        string path = Host.Commands.PathOf(tint.transform);
        // A color name is rejected; the command takes comma-separated RGBA numbers.
        Assert.StartsWith("! ", Play("menu " + path + " color red"));

        Assert.DoesNotContain("!", Play("menu " + path + " color 1,0.2,0.2,1", "menu " + path + " Change"));
        Spine.Skeleton skeleton = tint.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton;
        Assert.Equal(new[] { 1f, 0.2f, 0.2f, 1f }, new[] { skeleton.R, skeleton.G, skeleton.B, skeleton.A });
    }
}
