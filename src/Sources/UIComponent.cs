public enum UIComponent
{
	GoalReachedEffect
}
