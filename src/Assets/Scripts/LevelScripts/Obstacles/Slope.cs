using UnityEngine;

public class Slope : LevelComponent
{
  LevelComponentLocationView locationView;

  public override void UpdateView(DecorLocationType locationType)
  {
    if (locationView == null)
    {
      locationView = GetComponentInChildren<LevelComponentLocationView>();
    }
    if (locationView != null)
    {
      locationView.UpdateView(locationType);
    }
  }
}
