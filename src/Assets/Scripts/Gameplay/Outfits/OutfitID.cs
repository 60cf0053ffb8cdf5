public enum OutfitID
{
}
