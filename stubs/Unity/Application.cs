// Stand-in for Unity's Application: persistentDataPath is the folder named by the environment
// variable GAME_DATA_PATH, else ~/.local/share/CardTowerBattle.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "CardTowerBattle");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string version = "1.0";

        public static string identifier = "com.cardtower.battle";

        /// <summary>
        /// Only logs the URL, whereas Unity's OpenURL opens it in the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
