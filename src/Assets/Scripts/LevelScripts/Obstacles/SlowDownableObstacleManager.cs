public static class SlowDownableObstacleManager
{
  public const float MIN_TARGET_DISTANCE = 5f;
}
