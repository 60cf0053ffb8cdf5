using UnityEngine;

[System.Serializable]
public class BuddyBackgroundInfo
{
	public GunID gunID;
	public AssetLink gunBackground;
	public Vector3 offset;
}
