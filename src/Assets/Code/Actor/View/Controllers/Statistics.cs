public class Statistics : SingletonMonoBehaviour<Statistics>
{
	public const string COMBO_MAX = "ComboMax";
	public const string COMBO_SERIES = "ComboSeries";

	private const string KEY_PREFIX = "Statistics.";

	public int this[string key]
	{
		get { return CustomPlayerPrefs.GetInt(KEY_PREFIX + key); }
		set { CustomPlayerPrefs.SetInt(KEY_PREFIX + key, value); }
	}

	public void Increment(string key, int amount)
	{
		this[key] += amount;
	}
}
