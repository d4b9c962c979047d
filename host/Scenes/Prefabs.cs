using System.Linq;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>The prefabs the scripts instantiate: not built yet.</summary>
    public static class Prefabs
    {
        /// <summary>One unit per card id, at id - 1.</summary>
        public static GameObject[] Units()
        {
            return Enumerable.Range(1, StaticDatagame.MaxEnemyCount).Select(id => Obj("Unit" + id)).ToArray();
        }
    }
}
