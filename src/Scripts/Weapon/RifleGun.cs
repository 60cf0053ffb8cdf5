/*
 * Fires a rifle volley: one bullet per configured position, launched from the first muzzle, with
 * bulletsRoot given a random roll before each shot. Each volley is handed to a RifleShotHelper
 * that stops every bullet of the volley as soon as any one of them explodes, then marks itself
 * ready. The gun keeps a growing pool of helpers and reuses the first ready one, so volleys still
 * in flight keep their own helper.
 */
using System.Collections.Generic;
using UnityEngine;

public class RifleShotHelper
{
    private List<Bullet> bullets = new List<Bullet>();

    public bool IsReady { get; private set; }

    public void Fire(List<Bullet> firedBullets)
    {
        IsReady = false;
        // Keeps the caller's list itself rather than a copy, and Clear later empties that same
        // list.
        bullets = firedBullets;
        foreach (var bullet in bullets)
        {
            bullet.OnExplode += Bullet_OnExplode;
        }
    }

    private void Bullet_OnExplode(BulletExplodeInfo info)
    {
        foreach (var bullet in bullets)
        {
            bullet.OnExplode -= Bullet_OnExplode;
            // The first explosion ends the whole volley: every bullet stops moving, and no later
            // explosion reaches this handler.
            bullet.IsCanMove = false;
        }
        bullets.Clear();
        IsReady = true;
    }
}

public class RifleGun : ShootingGun
{
    #region Inspector variables
    [SerializeField]
    private Transform[] bulletsPositions;

    [SerializeField]
    private Transform bulletsRoot;

    [SerializeField]
    private float bursty;
    #endregion

    #region Private fields
    private List<RifleShotHelper> helpers = new List<RifleShotHelper>();
    #endregion

    #region Properties
    public override MissionEventKey MissionEventId
    {
        get
        {
            return MissionEventKey.RifleWeapon;
        }
    }
    #endregion

    #region Overrides of Gun
    public override void FireBullets(GameObject[] muzzles, int ammoCount)
    {
        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Use, ammoCount, MissionEventKey.Bullet);
        ChangeRootRotation();
        RifleShotHelper helper = GetHelper();
        List<Bullet> bullets = new List<Bullet>();
        for (int i = 0; i < bulletsPositions.Length; i++)
        {
            // Only muzzles[0] is used; the second argument is the position scaled by bursty, so
            // (2, 0, 1) with bursty 1.5 gives (3, 0, 1.5).
            bullets.Add(CreateBullet(muzzles[0].transform.position, bulletsPositions[i].position * bursty));
        }
        helper.Fire(bullets);
        SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.PlayShootVfx(-1);
        // Each volley costs ammoPerShot whatever ammoCount was; VIP infinite bullets skip only the
        // stock, not the clip count below.
        if (!VIPFunctionManager.Instance.HasInfiniteBullet)
            CurrentAmmoCount -= Implementation.ammoPerShot;
        CurrentFire -= Implementation.ammoPerShot;
    }

    protected override void Shoot(int ammoCount)
    {
        base.Shoot(ammoCount);
        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.LargeShake();
    }

    /// <summary>
    /// Each gun have to redefine this method to initialize sound keys of attack (f.e. FirstShotSoundId & NormalShotSoundKey)
    /// </summary>
    protected override void InitializeShootingtSound()
    {
        normalShotSound = "RifleShot";
    }
    #endregion

    #region Private methods
    private void ChangeRootRotation()
    {
        bulletsRoot.Rotate(Vector3.forward, UnityEngine.Random.Range(0, 360f));
    }

    private RifleShotHelper GetHelper()
    {
        foreach (var helper in helpers)
        {
            if (helper.IsReady)
            {
                return helper;
            }
        }
        // A new helper starts not ready, so it is not handed out again until its volley has
        // exploded.
        RifleShotHelper result = new RifleShotHelper();
        helpers.Add(result);
        return result;
    }
    #endregion
}
