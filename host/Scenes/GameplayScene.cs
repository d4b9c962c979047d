using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>"Gameplay" and "GameplayTutorial": not built yet.</summary>
    public static class GameplayScene
    {
        public static void Build(bool tutorial)
        {
            Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        }
    }
}
