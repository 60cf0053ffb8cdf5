public enum LeaderboardType
{
    Friends,
    TopScore
}
