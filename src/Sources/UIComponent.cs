public enum UIComponent
{
    GoalReachedEffect
}
