public enum OutfitID
{
    BuddyGun,
    Rifle,
    M16,
    Shotgun,
    Stick,
    Chicken,
    PirateCannon,
    Railgun,
    Sprite,
    Teach,
    Rambo
}
