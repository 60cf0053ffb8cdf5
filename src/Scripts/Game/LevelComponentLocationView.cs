using System.Collections.Generic;
using UnityEngine;

public class LevelComponentLocationView : MonoBehaviour
{
    [System.Serializable]
    public class LocationViewPair : Pair<DecorLocationType, GameObject> {}

    [SerializeField]
    private List<LocationViewPair> views;

    public void UpdateView(DecorLocationType locationType)
    {
        foreach (var view in views)
        {
            view.value.SetActive(view.key == locationType);
        }
    }

    public void CutLocations(List<DecorLocationType> locations)
    {
        foreach (var view in views.FindAll(v => !locations.Contains(v.key)))
        {
            Destroy(view.value);
            views.Remove(view);
        }
    }
}
