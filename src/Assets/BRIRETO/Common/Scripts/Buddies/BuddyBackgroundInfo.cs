public class BuddyBackgroundInfo
{
}
