public enum InGamePurchaseType
{
    None,
    Ammo,
    Magnet,
    GoldenRush,
    Airstrike
}
