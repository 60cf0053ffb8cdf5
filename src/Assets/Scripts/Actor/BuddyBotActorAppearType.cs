public enum BuddyBotActorAppearType
{
}
