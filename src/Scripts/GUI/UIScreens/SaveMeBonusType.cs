public enum SaveMeBonusType
{
    Coins,
    Ammo,
    Multiplier
}
