/*
 * Serializable outfit settings: identity, text and icon keys, shooting timings and ammo costs, and
 * an area-of-effect range. It also offers a parsed enum view of id and one runtime setter for the
 * no-reload flag.
 */
using System;
using UnityEngine;

[Serializable]
public class OutfitConfigImplementation
{
    #region Common
    public string id;
    public string minInAppItem;
    public int animatorState;
    public string gunNameKey;
    public string gunDescriptionKey;
    public string popupIcon;
    public string shopIcon;
    public bool isComingSoonGun;
    #endregion
    #region Shooting
    public bool shootWithoutReloading;
    public float bulletInterval;
    public int ammoPerShot;
    public int ammoPerContinualShot;
    public float continualShotDelay;
    public int maxAmmoForSpawnBonus;
    #endregion
    #region Aoe
    public float aoeRange;
    #endregion

    #region Getters
    public string OutfitKey { get; set; }

    public OutfitID ID
    {
        get
        {
            // Parsed again on every read; Enum.Parse throws when id is null, empty or matches no
            // OutfitID member.
            return (OutfitID)Enum.Parse(typeof(OutfitID), this.id);
        }
    }
    #endregion
    #region Setters
    public void SetShootWithoutReloading(bool newValue)
    {
        this.shootWithoutReloading = newValue;
    }
    #endregion
}
