public enum ShotType
{
    RunComplete,
    ChallengeWon
}
