public class BuddyOutfitInfo
{
}
