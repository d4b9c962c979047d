using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LanguageTests : GameTest
{
    private static SelectLanguageController MakeChooser()
    {
        var go = new GameObject("ChooseLanguage");
        go.SetActive(false);
        var chooser = go.AddComponent<SelectLanguageController>();
        chooser.ListSelecteds = new List<GameObject>();
        chooser.ListForces = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            chooser.ListSelecteds.Add(new GameObject("Selected" + i));
            chooser.ListForces.Add(new GameObject("Force" + i));
        }
        go.SetActive(true);
        return chooser;
    }

    [Fact]
    public void LanguageChoiceIsSavedAndShownAgainOnTheNextStart()
    {
        var first = MakeChooser();
        EngineLoop.RunFrame();
        Assert.Equal((int)SelectLanguageController.ELanguageSupport.English, PlayerPrefs.GetInt(StaticDatagame.CurrentIndexLanguage));

        first.ActiveSelected((int)SelectLanguageController.ELanguageSupport.Italian);

        var next = MakeChooser();
        EngineLoop.RunFrame();
        Assert.Equal(new[] { false, false, true, false, false }, next.ListSelecteds.Select(g => g.activeSelf));
        Assert.Equal(new[] { false, false, true, false, false }, next.ListForces.Select(g => g.activeSelf));
    }
}
