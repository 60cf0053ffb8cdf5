/*
 * Spawns the New Year effect, unparented and untracked, on each call.
 */
using UnityEngine;

public class NewYearGunRigEffectsController : MonoBehaviour {
    [SerializeField]
    GameObject NewYearEffect;
    public void NewYearFirecracker()
    {
        GameObject go = Instantiate(NewYearEffect);
    }
}
