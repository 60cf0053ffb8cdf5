public enum EpicTitleId
{
	Dash,
	SecondWind,
	GoalReached,
	RunShootDestroy
}
