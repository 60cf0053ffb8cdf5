using System;

/// <summary>
/// The paid VIP functions that bought gifts switch on (for validTime days, or for good when it is below 0); nothing is
/// on until such a purchase activates it.
/// </summary>
public class VIPFunctionManager : SingletonMonoBehaviour<VIPFunctionManager>
{
    private const string DAY_GEMS_KEY = "vip.day.gems";
    private const string DAY_COINS_KEY = "vip.day.coins";
    private const string DAY_BULLET_KEY = "vip.day.bullet";
    private const string DAY_RESURRECTION_KEY = "vip.day.resurrection";
    private const string INFINITE_BULLET_KEY = "vip.infinite.bullet";
    private const string MULTIPLE_15_KEY = "vip.multiple15";
    private const string END_SUFFIX = ".end";
    private const string NUM_SUFFIX = ".num";
    private const int DEFAULT_MULTIPLIER = 2;

    [NonSerialized]
    public bool gameFirstResurrection;

    public string CurrentDay { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }

    /// <summary>
    /// Multiplier of a run's ammo
    /// </summary>
    public int DayBullet { get { return IsActive(DAY_BULLET_KEY) ? CustomPlayerPrefs.GetInt(DAY_BULLET_KEY + NUM_SUFFIX) : 1; } }

    public bool DayResurrection { get { return IsActive(DAY_RESURRECTION_KEY); } }

    public bool HasInfiniteBullet { get { return IsActive(INFINITE_BULLET_KEY); } }

    public bool HasMultiple15 { get { return IsActive(MULTIPLE_15_KEY); } }

    public void ActiviteDayGems(int num, int validTime)
    {
        Activate(DAY_GEMS_KEY, num, validTime);
    }

    public void ActiviteDayCoins(int num, int validTime)
    {
        Activate(DAY_COINS_KEY, num > 0 ? num : DEFAULT_MULTIPLIER, validTime);
    }

    public void ActiviteDayBullet(int num, int validTime)
    {
        Activate(DAY_BULLET_KEY, num > 0 ? num : DEFAULT_MULTIPLIER, validTime);
    }

    public void ActiviteDayResurrection(int num, int validTime)
    {
        Activate(DAY_RESURRECTION_KEY, num, validTime);
    }

    public void ActiviteInfiniteBullet()
    {
        Activate(INFINITE_BULLET_KEY, 1, -1);
    }

    public void ActiviteMultiple15()
    {
        Activate(MULTIPLE_15_KEY, 1, -1);
    }

    private void Activate(string key, int num, int validTime)
    {
        CustomPlayerPrefs.SetInt(key + NUM_SUFFIX, num);
        CustomPlayerPrefs.SetString(key + END_SUFFIX, validTime < 0 ? DateTime.MaxValue.ToString("o") : DateTime.Now.AddDays(validTime).ToString("o"), true);
    }

    private bool IsActive(string key)
    {
        DateTime end;
        return DateTime.TryParse(CustomPlayerPrefs.GetString(key + END_SUFFIX), null, System.Globalization.DateTimeStyles.RoundtripKind, out end) && DateTime.Now < end;
    }
}
