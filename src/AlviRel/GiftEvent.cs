public enum GiftEvent
{
    Coins,
    Gems,
    DoubleCoins,
    DoubleBullet,
    SuperResurrection,
    InfiniteBullet,
    Multiple15
}
