// Stand-in for Digital Ruby's Thunder and Lightning LightningBoltPrefabScript: a component that would
// draw a bolt between its Source and Destination objects. Nothing is drawn; it keeps both ends.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltPrefabScript : MonoBehaviour
    {
        public GameObject Source;
        public GameObject Destination;
    }
}
