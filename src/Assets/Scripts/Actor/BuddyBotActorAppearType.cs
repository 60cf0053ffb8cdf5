public enum BuddyBotActorAppearType
{
    SideStrafe,
    Banner
}
