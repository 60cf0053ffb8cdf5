// item ids as the message server sends them (MessageContent.GetRewardInfo)
public enum eItemType
{
    None = 0,
    Gems = 1001,
    Energy = 1002,
    Coins = 1003,
    Heroes_RamBo = 2001,
    Headstart = 3001,
    BonusMultiplier = 3002,
    AmmoBonus = 3003
}
