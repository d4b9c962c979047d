using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine (no objects, no scene, time at zero) and an empty folder for
/// PlayerPrefs and persistentDataPath.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath;

    protected GameTest()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        EngineLoop.Reset();
        UnityEngine.Random.InitState(7);
    }

    /// <summary>Starts the game as the host does: the loading scene, then the scene the progress calls for.</summary>
    protected static Gamemanager StartGame()
    {
        Host.Player.Start();
        return Gamemanager.Instance;
    }

    /// <summary>Quits and starts again on the same saved data.</summary>
    protected static Gamemanager Restart()
    {
        EngineLoop.Reset();
        return StartGame();
    }

    protected static string Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }

    /// <summary>Types the lines as a player would at the host's prompt and returns what it printed.</summary>
    protected static string Play(params string[] lines)
    {
        var output = new StringWriter();
        var commands = new Host.Commands(output);
        foreach (string line in lines) commands.Run(line);
        return output.ToString();
    }

    protected static GuiMenuController StartInMenu()
    {
        PlayerPrefs.SetString(StaticDatagame.Tutorial, TutorialController.TutorialState.DONE.ToString());
        StartGame();
        Assert.Equal("Menu", Scene);
        Play("wait 1", "click Canvas/Sale/Close");
        return GuiMenuController.Instance;
    }

    /// <summary>The menu of a player whose saved progress holds these values.</summary>
    protected static GuiMenuController MenuAfter(params (string key, int value)[] saved)
    {
        StartInMenu();
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        EngineLoop.Reset();
        return StartInMenu();
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
