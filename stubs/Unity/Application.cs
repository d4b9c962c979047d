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

        public static string dataPath { get { return AppContext.BaseDirectory; } }

        public static bool isPlaying { get { return true; } }

        public static bool isEditor { get { return false; } }

        public static string version = "1.0";

        public static string identifier = "com.cardtower.battle";

        public static int targetFrameRate = 60;

        public static bool runInBackground;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        public static void Quit() { EngineLoop.QuitRequested = true; }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WindowsEditor, OSXEditor }
}
