/*
 * Spawns the effect at ground height below the first gun view of the sibling behaviour's BuddyRig
 * and parents it to the rig.
 */
using UnityEngine;
using System.Collections;

public class StantaClausInGameEffect : MonoBehaviour {

	[SerializeField]
	private GameObject StantaClausEfffect;

	public void UpdateStantaClausEffect()
	{

        CharacterBehaviour cb = GetComponent<CharacterBehaviour>();
        // Requires a rig with a BuddyRig and at least one gun with one view.
        Transform gun_tran = cb.Rig.GetComponent<BuddyRig>().Guns[0].view[0].transform;

		GameObject go = GameObject.Instantiate(StantaClausEfffect);
		go.transform.localScale = Vector3.one;
		go.transform.position = new Vector3(gun_tran.position.x, 0, gun_tran.position.z);
        go.transform.SetParent(cb.Rig.transform);
	}

	/// <summary>
	/// Destroys obj after 3 seconds when run as a coroutine.
	/// </summary>
	private IEnumerator DestoryEffect(GameObject obj)
	{
		yield return new WaitForSeconds(3f);
		Destroy (obj);
	}
}
