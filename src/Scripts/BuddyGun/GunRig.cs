/*
 * Per-gun data holder that BuddyRig.SetMuzzles copies into the rig.
 */
using UnityEngine;
public class GunRig : MonoBehaviour
{
    public GunData[] Guns;
    public GameObject idleFx;

    public ParticleSystem _minigunShells;
    public ParticleSystem _minigunSmoke;
}
