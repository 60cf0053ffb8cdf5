/// <summary>
/// Cannon gun that fires like its DynamicMagicGun base and then shakes the camera hard on every
/// shot. Calling Take turns extra damage on, while the AoeAnnihilation perk toggles the separate
/// area extra damage flag through SetExtraAoeDamage. The area range is read straight from the
/// config's aoeRange, and only the normal shot sound is set.
/// </summary>
public class PirateGun : DynamicMagicGun, IAoeComponent, IExtraDamageComponent
{
    #region Properties
    public bool IsExtraDamageEnabled { get; private set; }

    public bool IsAoeExtraDamageEnabled { get; private set; }

    public float AoeRange { get { return Implementation.aoeRange; } }

    public override MissionEventKey MissionEventId
    {
        get
        {
            return MissionEventKey.PirateCannonWeapon;
        }
    }
    #endregion

    #region Public methods
    public override void Take()
    {
        base.Take();
        IsExtraDamageEnabled = true;
    }

    public void SetExtraAoeDamage(bool turnOn)
    {
        IsAoeExtraDamageEnabled = turnOn;
    }
    #endregion

    #region Overrides of Gun
    /// <summary>
    /// Each gun have to redefine this method to initialize sound keys of attack (f.e. FirstShotSoundId & NormalShotSoundKey)
    /// </summary>
    protected override void InitializeShootingtSound()
    {
        normalShotSound = "PirateCannonShot";
    }

    protected override void Shoot(int ammoCount)
    {
        base.Shoot(ammoCount);
        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.LargeShake();
    }
    #endregion
}
