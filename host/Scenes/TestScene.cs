using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// "Test": the developers' scene for the arrows' arc, which no code loads (the host opens it
    /// when named at its start, as the editor plays an open scene): AutoCreat fires a MovingTest
    /// arrow from the origin toward Target at once and then every second.
    /// </summary>
    public static class TestScene
    {
        private static GameObject arrow;

        public static void Build()
        {
            arrow = arrow ?? Scenes.Asset(() => Obj("Arrow", null, typeof(SpriteRenderer), typeof(MovingTest)));
            Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            GameObject target = Obj("Target");
            target.transform.position = new Vector3(14f, 0f, 0f);
            var spawner = Obj("AutoCreat", null, typeof(AutoCreat)).GetComponent<AutoCreat>();
            spawner.target = target.transform;
            spawner.game = arrow;
        }
    }
}
