using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>Every scene the game loads by name, each built in code when it is loaded.</summary>
    public static class Scenes
    {
        public static void Register()
        {
            SceneManager.Register("EventHorizon", LoadingScene.Build);
            SceneManager.Register("Menu", () => MenuScene.Build(false));
            SceneManager.Register("MenuTutorial", () => MenuScene.Build(true));
            SceneManager.Register("Gameplay", () => GameplayScene.Build(false));
            SceneManager.Register("GameplayTutorial", () => GameplayScene.Build(true));
            SceneManager.Register("Test", TestScene.Build);
        }

        /// <summary>Prefabs are made once, outside every scene, and never wake.</summary>
        public static T Asset<T>(System.Func<T> make)
        {
            bool was = EngineLoop.CreatingAssets;
            EngineLoop.CreatingAssets = true;
            try
            {
                return make();
            }
            finally
            {
                EngineLoop.CreatingAssets = was;
            }
        }
    }
}
