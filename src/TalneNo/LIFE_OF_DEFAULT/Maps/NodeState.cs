public enum NodeState
{
    Default,
    Animated
}
