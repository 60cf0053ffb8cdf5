[System.Serializable]
public class BuddyOutfitInfo
{
	public OutfitID outfitID;
	public AssetLink outfinRig;
}
