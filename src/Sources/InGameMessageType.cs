public enum InGameMessageType
{
    NULL,
    DailyBonus,
    Achievement
}
