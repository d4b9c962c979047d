/*
 * Gathers the MapLevel components under this object and can check the saved state of the region
 * after tempCurrentMapRegion.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    private MapLevel[] _maplevelArray;
    
    public int tempCurrentMapRegion;

    private void Awake()
    {
        _maplevelArray = GetComponentsInChildren<MapLevel>();
    }

    public void ActiveNexLegion()
    {
        // For region r, slot (r+1) * CountLevelForOneRegion of the zero-based StateMaps holds
        // level (r+1) * CountLevelForOneRegion + 1.
        var last = Singleton<Gamemanager>.Instance.StateMaps[
            (tempCurrentMapRegion + 1) * StaticDatagame.CountLevelForOneRegion] == (int) MapLevel.StateMapCamplain.Clear;
    }
}
