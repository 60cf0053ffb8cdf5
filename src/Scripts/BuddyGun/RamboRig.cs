/*
 * Rambo variant that forwards idle-effect and shell requests to the RamboGun held by
 * GunViewController, fetched on demand. It drives smoke from the particle system that BuddyRig
 * took from the gun rig and relays audio keys to MusicManager.
 */
using UnityEngine;

public class RamboRig : BuddyRig
{
	private RamboGun gun;


	/// <summary>
	/// Unity's null test also catches a destroyed gun and triggers a new lookup; the cast yields
	/// null if the Rambo gun is not a RamboGun.
	/// </summary>
	private RamboGun Gun
	{
		get  
		{
			if (!gun) 
			{
				gun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(GunID.Rambo) as RamboGun;
			}
			return gun;
		}
	}

    public void SwitchShellsEffect(bool isActive)
    {
        minigunShells.enableEmission = isActive;
        if (isActive) minigunShells.Play();
    }

    private void ShowIdleFx()
    {
    	Gun.ShowIdleFx();
    }
    private void HideIdleFx()
	{
		Gun.HideIdleFx();
	}

    private void ShowMinigunShells()
    {
    	Gun.ShowMinigunShells();
    }

    private void HideMinigunShells()
	{
		Gun.HideMinigunShells();
	}

    /// <summary>
    /// Clearing first restarts the smoke from nothing; hiding clears particles, children included,
    /// without stopping the system.
    /// </summary>
    public void ShowMinigunSmoke()
    {
        minigunSmoke.Clear(true);
        minigunSmoke.Play();
    }

    public void HideMinigunSmoke()
    {
        minigunSmoke.Clear(true);
    }

    private void PlayAudioWithKey(string audioKey)
    {
        SingletonMonoBehaviour<MusicManager>.Instance.PlayAudioWithKey(audioKey);
    }
    private void StopAudioWithKey(string audioKey)
    {
        SingletonMonoBehaviour<MusicManager>.Instance.StopAudioWithKey(audioKey);
    }

}
