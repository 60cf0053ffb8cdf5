[System.Serializable]
public class BuddyGunInfo
{
	public GunID gunID;
	public AssetLink gunRig;
}
