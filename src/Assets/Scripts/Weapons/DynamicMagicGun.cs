public abstract class DynamicMagicGun : ShootingGun
{
}
