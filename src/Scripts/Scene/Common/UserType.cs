public enum UserType
{
    Player,
    Friend,
    GcFriend,
    Bot,
    AI
}
