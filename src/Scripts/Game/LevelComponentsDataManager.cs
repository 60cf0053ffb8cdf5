using UnityEngine;

public class LevelComponentsDataManager : SingletonMonoBehaviour<LevelComponentsDataManager>
{
    [SerializeField]
    private LevelComponentsPrefabsData prefabsData;
    [SerializeField]
    private LevelComponentsLocationData locations;

    public LevelComponentsPrefabsData PrefabsData
    {
        get { return prefabsData; }
    }

    public LevelComponentsLocationData Locations
    {
        get { return locations; }
    }
}
