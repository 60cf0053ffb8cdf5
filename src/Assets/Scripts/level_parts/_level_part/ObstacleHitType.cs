public enum ObstacleHitType
{
}
