public enum GiftName
{
    DoubleCoins,
    Revive,
    SVIP,
    Multiple15,
    ExclusivePackage,
    HotGift,
    ThanksGift,
    CharacterWeapon,
    PhoneCard,
    OneGift
}
