public enum RoadType
{
    Road,
    UnlockedRoad
}
