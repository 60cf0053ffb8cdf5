using UnityEngine;

// the buddy standing on the map's current node; its model is loaded only while the map is shown
public class BuddyOnMap : MonoBehaviour
{
	[SerializeField]
	private string rigResourcePath;

	private GameObject rig;

	public void LoadRig()
	{
		if (rig == null)
		{
			rig = (GameObject)Instantiate(Resources.Load<GameObject>(rigResourcePath), transform, false);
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
	}

	public void BuddyDisappear()
	{
		rig.SetActive(false);
	}

	public void SetTransformProperties(Vector3 position, Vector3 eulerAngles, Vector3 scale)
	{
		transform.position = position;
		transform.eulerAngles = eulerAngles;
		transform.localScale = scale;
	}
}
