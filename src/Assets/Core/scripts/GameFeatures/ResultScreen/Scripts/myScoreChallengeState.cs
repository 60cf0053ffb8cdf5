public enum myScoreChallengeState
{
	ScoreDefault,
	ChallengeWon,
	ChallengeLost,
	ImproveHighScore,
	ImproveLevelComplete,
	ImproveStarResult,
	EndlessSatate
}
