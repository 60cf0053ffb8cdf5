using UnityEngine;

[System.Serializable]
public class BaseLocationData
{
    [SerializeField]
    private DecorLocationType locationType;

    public DecorLocationType LocationType
    {
        get { return locationType; }
    }
}
