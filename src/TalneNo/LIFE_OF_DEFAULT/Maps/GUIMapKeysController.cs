/*
 * Holds configured sprite names for the zone star counter and for map stars, picking the enabled
 * or disabled star by flag.
 */
using UnityEngine;

public class GUIMapKeysController : MonoBehaviour 
{
    [SerializeField]
    string zoneStarCounter;

    [SerializeField]
    string mapStarDefault;
    [SerializeField]
    string mapStarDisabled;

    public string ZoneStarSpriteName
    {
        get { return zoneStarCounter; }
    }

    public string GetMapStarSpriteName(bool enabledSprite = false)
    {
        // Without an argument, the disabled star is returned.
        return enabledSprite? mapStarDefault : mapStarDisabled;
    }
}
