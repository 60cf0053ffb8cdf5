using System;

[Flags]
public enum AbilityType
{
    None = 0,
    NONE = None,
    Dash = 1,
    AirStrike = 2,
    SecondWind = 4,
    Magnet = 8,
    GoldenRain = 16,
    Tank = 32,
    SuperGun = 64,
    ScoreMultiplierPerc = 128,
    MonsterTrunk = 256,
    MarketCart = 512,
    GEMS_USED = 1024
}
