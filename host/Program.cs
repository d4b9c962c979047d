using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// The start: does the Unity player's part. It registers the scenes, opens the first one
    /// ("EventHorizon", the loading scene, or the scene named as its argument), runs frames until the game has opened the scene it
    /// goes on to, then takes typed commands from standard input until `quit` or the end of input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length > 0) Player.Open(args[0]); else Player.Start();
            Console.WriteLine("-- scene " + SceneManager.GetActiveScene().name);
            new Commands(Console.Out).RunAll(Console.In);
            return 0;
        }
    }

    public static class Player
    {
        /// <summary>Opens that scene first, as the editor plays the scene open in it.</summary>
        public static void Open(string scene)
        {
            Scenes.Register();
            SceneManager.LoadScene(scene);
            EngineLoop.RunFrame();
            EngineLoop.RunFrame();
        }

        /// <summary>Registers every scene and opens the loading scene, as Unity opens the first scene of the build.</summary>
        public static void Start()
        {
            Scenes.Register();
            SceneManager.LoadScene("EventHorizon");
            EngineLoop.RunFrame();
            for (int i = 0; i < 600 && SceneManager.GetActiveScene().name == "EventHorizon"; i++)
            {
                EngineLoop.RunFrame();
            }
            EngineLoop.RunFrame();
        }
    }
}
