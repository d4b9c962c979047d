/*
 * Switches which region's level nodes are shown. ActiveRegionWithIndex stores the chosen index in
 * CurrentRegion, StaticDatagame and PlayerPrefs. It then activates the parent object of every
 * LevelController in that region and deactivates those of all other regions.
 */
using System.Collections.Generic;
using UnityEngine;

public class RegionController : MonoBehaviour
{
    public List<LevelControlerOneRegion> ListRegions;

    int CurrentRegion;

    // Start is called before the first frame update
    void Start()
    {
        // Restores the index last saved by ActiveRegionWithIndex, and GetInt gives 0 when nothing
        // is saved.
        CurrentRegion = PlayerPrefs.GetInt(StaticDatagame.CurrentRegion);
    }

    public void ActiveRegionWithIndex(int index)
    {
        CurrentRegion = index;
        StaticDatagame.CurrentRegionIndex = index;
        PlayerPrefs.SetInt(StaticDatagame.CurrentRegion, index);
        for (var i = 0; i < ListRegions.Count; i++)
        {
            // An index outside 0 to Count-1 matches no region, so every region is hidden.
            if (i == index)
            {
                foreach (var levelController in ListRegions[i].LevelControllers)
                {
                    levelController.transform.parent.gameObject.SetActive(true);
                }
            }
            else
            {
                foreach (var levelController in ListRegions[i].LevelControllers)
                {
                    levelController.transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }

    [System.Serializable]
    public class LevelControlerOneRegion
    {
        public List<LevelController> LevelControllers;
    }
}
