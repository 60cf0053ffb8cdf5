/*
 * Obstacle whose destroy settings, fatality position, hit type and mission key come from location
 * data looked up for its type and position. UpdateView fetches that data, stores its location type
 * and passes that type to the child location view. The data-backed properties are therefore valid
 * only after UpdateView has run. Hiding the obstacle returns it to the object pool, and a full
 * collision also makes the player show the full-collision reaction.
 */
using UnityEngine;

/// <summary>
/// Subclass of platform with fixed settings.
/// </summary>
public class HighObstacle : LevelComponentObstacle
{
    private LowObstacleLocationData highObstacleLocationData;

    private LevelComponentLocationView locationView;

    #region properties

    /// <summary>
    /// Found once among the children and then cached.
    /// </summary>
    private LevelComponentLocationView LocationView
    {
        get
        {
            if (locationView == null)
            {
                locationView = GetComponentInChildren<LevelComponentLocationView>();
            }

            return locationView;
        }
    }

    protected override DestroyPhysicsControl DestroyControlTemplate
    {
        get
        {
            return highObstacleLocationData.DestroyControlTemplate;
        }
    }

    protected override GameObject DestroyFxTemplate
    {
        get
        {
            return highObstacleLocationData.DestroyFxTemplate;
        }
    }

    protected override float FatalityPositionZ
    {
        get
        {
            return highObstacleLocationData.FatalityPositionZ;
        }
    }

    public override ObstacleHitType HitType
    {
        get
        {
            return highObstacleLocationData.HitType;
        }
    }
    
    public override MissionEventKey MissionKey
    {
        get
        {
            // Unlike the other data-backed members, this falls back to the base key while no
            // location data has been loaded.
            return highObstacleLocationData != null ? highObstacleLocationData.MissionEventKey : base.MissionKey;
        }
    }
    
    public override bool IsHidden
    {
        get
        {
            return base.IsHidden;
        }

        set
        {
            base.IsHidden = value;

            if (value)
            {
                ObjectPoolHelper.ReturnToPool(gameObject);
            }
        }
    }

    #endregion

    #region Level Component update

    public override void UpdateView()
    {
        base.UpdateView();
        // The result is cast with as, so location data of any other type leaves the field null.
        highObstacleLocationData = LevelComponentsDataManager.Instance.Locations.GetLocationData(ComponentType, ActualPosition) as LowObstacleLocationData;
        
        CurrentLocationType = highObstacleLocationData.LocationType;

        LocationView.UpdateView(CurrentLocationType);
    }

    #endregion

    #region level components delegates

    protected override void OnPlayerFullCollision(Collider my, Collider other)
    {
        base.OnPlayerFullCollision(my, other);
        SingletonMonoBehaviour<Actor>.Instance.DisplayFullCollision(this, HitType);
    }

    #endregion
}
