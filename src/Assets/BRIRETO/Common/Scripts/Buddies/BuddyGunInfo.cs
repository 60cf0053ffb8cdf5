public class BuddyGunInfo
{
}
