public class AstronautGun : ShootingGun
{
    public int AdditionalObstaclesToHit
    {
        get;
        set;
    }

    protected override void InitializeShootingtSound()
    {
        normalShotSound = "RailgunShot";
    }
}
