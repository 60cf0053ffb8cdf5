public enum TutorialHintType
{
    StrafeLeft,
    StrafeRight,
    Jump,
    Slide,
    CollectCoins
}
