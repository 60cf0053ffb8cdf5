public class HitKillInfo
{
    public string key;
    public int hitPoints;
    public int killPoints;
    public int mayhemPoints;
}
