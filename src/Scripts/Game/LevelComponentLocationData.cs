/*
 * Maps each level component type to a designer-filled array of location data and picks the entry
 * matching a decor location. That location is either given directly or found from a world
 * position's z distance through the decor chunk spawner. When no entry matches, the first entry of
 * the array is used and an error is logged; when the type has no array or an empty one, null is
 * returned.
 */
using UnityEngine;

public class LevelComponentsLocationData : ScriptableObject
{
    [SerializeField]
    private BarLocationData[] smallBarsData;
    [SerializeField]
    private BarDoubleLocationData[] doubleBarsData;
    [SerializeField]
    private SlopeLocationData[] slopesData;
    [SerializeField]
    private BarLocationData[] columnsData;
    [SerializeField]
    private BannerLocationData[] bannersData;
    [SerializeField]
    private LowObstacleLocationData[] lowObstaclesData;
    [SerializeField]
    private LowObstacleLocationData[] highObstaclesData;

    public BaseLocationData GetLocationData(LevelComponentType componentType, Vector3 position)
    {
        return this.GetLocationData(componentType, position, DecorLocationType.Undefined);
    }

    /// <summary>
    /// Passing DecorLocationType.Undefined here falls through to the position lookup with
    /// Vector3.zero, which gives the location at distance 0.
    /// </summary>
    public BaseLocationData GetLocationData(LevelComponentType componentType, DecorLocationType locationType)
    {
        return this.GetLocationData(componentType, Vector3.zero, locationType);
    }

    /// <summary>
    /// Undefined is the signal to resolve by position; any other value is matched directly.
    /// </summary>
    private BaseLocationData GetLocationData(LevelComponentType componentType, Vector3 position, DecorLocationType locationType)
    {
        BaseLocationData locationData = null;

        BaseLocationData[] allLocationsData = this.GetAllLocationsDataForComponentType(componentType);
        if (allLocationsData != null && allLocationsData.Length > 0)
        {
            locationData = locationType == DecorLocationType.Undefined
                               ? this.GetLocationDataForPosition(allLocationsData, position)
                               : this.GetLocationDataForDecor(allLocationsData, locationType);

            if (locationData == null)
            {
                CustomDebug.LogError("Cann't find location data for LevelComponentType -> " + componentType);
                locationData = allLocationsData[0];
            }
        }
        else
        {
            CustomDebug.LogError("Cann't find all data for LevelComponentType -> " + componentType);
        }

        return locationData;
    }

    /// <summary>
    /// Types without a case here, and arrays left unassigned, give null, which the caller reports
    /// as missing data. The typed arrays are returned as BaseLocationData[] through array
    /// covariance.
    /// </summary>
    private BaseLocationData[] GetAllLocationsDataForComponentType(LevelComponentType componentType)
    {
        BaseLocationData[] allLocationsData = null;
        switch (componentType)
        {
            case LevelComponentType.BarSmall:
                allLocationsData = this.smallBarsData;
                break;

            case LevelComponentType.BarDoublee:
                allLocationsData = this.doubleBarsData;
                break;

            case LevelComponentType.Slope:
                allLocationsData = this.slopesData;
                break;

            case LevelComponentType.Column:
                allLocationsData = this.columnsData;
                break;

            case LevelComponentType.Banner:
                allLocationsData = this.bannersData;
                break;

            case LevelComponentType.BuzzSawLow:
                allLocationsData = this.lowObstaclesData;
                break;

            case LevelComponentType.BuzzSawUp:
                allLocationsData = this.highObstaclesData;
                break;
        }

        return allLocationsData;
    }

    private BaseLocationData GetLocationDataForPosition(BaseLocationData[] data, Vector3 position)
    {
        // Only z is used, treated as a distance along the track.
        DecorLocationType locType = SingletonMonoBehaviour<GameLayerController>.Instance.decorChunkSpawner.GetLocationTypeAtDistance(position.z);

        return this.GetLocationDataForDecor(data, locType);
    }



    /// <summary>
    /// The first match in array order wins, so later entries with the same location type are never
    /// returned.
    /// </summary>
    private BaseLocationData GetLocationDataForDecor(BaseLocationData[] data, DecorLocationType locationType)
    {
        BaseLocationData locationData = null;

        foreach (BaseLocationData locData in data)
        {
            if (locData.LocationType == locationType)
            {
                locationData = locData;
                break;
            }
        }

        return locationData;
    }
}
