public enum SaveMeControlTypes
{
    Coins,
    Booster
}
