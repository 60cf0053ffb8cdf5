public class LowObstacleLocationData : BaseLocationData
{
}
