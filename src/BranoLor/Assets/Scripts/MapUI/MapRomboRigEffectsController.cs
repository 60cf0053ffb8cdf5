/*
 * Passes rig effect and audio requests to the Rambo gun, the rig's minigun smoke particles and the
 * MusicManager. The gun is looked up from GunViewController by its id on first use and then
 * cached. ShowMinigunSmoke clears the smoke and plays it again, HideMinigunSmoke only clears it,
 * and the audio methods forward their key unchanged.
 */
using UnityEngine;

public class MapRomboRigEffectsController : MonoBehaviour
{
    [SerializeField]
    private CharacterBehaviour controller;

    private RamboGun gun;

    private RamboGun Gun
    {
        get
        {
			// Unity's bool conversion treats a destroyed gun as false, so it is fetched again
			// rather than kept.
			if (!gun)
			{
                gun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(GunID.Rambo) as RamboGun;
			}
			return gun;
        }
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

    public void ShowMinigunSmoke()
    {
        BuddyRig rig = controller.Rig as BuddyRig;
        rig.minigunSmoke.Clear(true);
        rig.minigunSmoke.Play();
    }

    public void HideMinigunSmoke()
    {
        BuddyRig rig = controller.Rig as BuddyRig;
        rig.minigunSmoke.Clear(true);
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
