public enum PlayerTpye
{
    FBLogin,
    RankFriend,
    InivteFriend,
    NewFriend,
    RecommendFriend
}
