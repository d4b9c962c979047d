using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>"Menu" and "MenuTutorial": not built yet.</summary>
    public static class MenuScene
    {
        public static void Build(bool tutorial)
        {
            Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        }
    }
}
