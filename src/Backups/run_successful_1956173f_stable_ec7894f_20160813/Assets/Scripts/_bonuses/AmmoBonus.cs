// The level's ammo pickup (LevelComponentType.Ammo, placed by AmmoBonusLink while the gun runs low): collected, it
// gives the current gun its pick-up ammo (the gun's AmmoPickUpCount).
public class AmmoBonus : BonusBase
{
	protected override void BonusCollect()
	{
		PlayPickUpFx();
		ShootingGun gun = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
		gun.AddAmmo(SingletonMonoBehaviour<TextParserManager>.Instance.GetAmmoParams(gun.GunParamsKey, GunsParamsEnum.AmmoPickUpCount));
		BonusCollected();
	}
}
