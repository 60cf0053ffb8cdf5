public enum GunsParamsEnum
{
    MaxAmmoCount,
    ReloadDuration,
    ClipSize,
    ShootDistance,
    HudAmmoBuyCount,
    AmmoPickUpCount,
    BoosterUpgradeCount
}
