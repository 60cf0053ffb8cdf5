using UnityEngine;

public interface ISlowDownable
{
  bool IsRunning { get; }
  Vector3 CurrentPosition { get; }
  Vector3 BoundsSize { get; }
  float TargetDistanceToStop { get; set; }
}
