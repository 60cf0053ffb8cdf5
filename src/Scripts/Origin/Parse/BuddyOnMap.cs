using UnityEngine;

// the buddy standing on the map's current node; its model is loaded only while the map is shown, and its
// MapBuddyRigController plays the appear, idle and disappear states
public class BuddyOnMap : MonoBehaviour
{
	[SerializeField]
	private string rigResourcePath;

	private GameObject rig;

	private MapBuddyRigController controller;

	public void LoadRig()
	{
		if (rig == null)
		{
			rig = (GameObject)Instantiate(Resources.Load<GameObject>(rigResourcePath), transform, false);
			controller = rig.GetComponent<MapBuddyRigController>();
			controller.Rig = rig.GetComponent<CharacterRig>();
			controller.CollectAnimatedOutfits(rig);
		}
	}

	public void UnloadRig()
	{
		if (rig != null)
		{
			Destroy(rig);
			rig = null;
		}
	}

	public void BuddyAppear()
	{
		rig.SetActive(true);
		controller.SetBuddyAppearState();
	}

	public void BuddyDisappear()
	{
		controller.SetBuddyDisappearState();
		rig.SetActive(false);
	}

	public void SetTransformProperties(Vector3 position, Vector3 eulerAngles, Vector3 scale)
	{
		transform.position = position;
		transform.eulerAngles = eulerAngles;
		transform.localScale = scale;
	}
}
