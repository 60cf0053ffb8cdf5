/// <summary>
/// Prefixes that turn the game's own item ids into the store's ids; T says where the prefix comes from.
/// </summary>
public abstract class BundlePrefixAbstract<T> where T : BundlePrefixAbstract<T>, new()
{
    private const string ACHIEVEMENT_PREFIX = "achievement.";

    private static T instance;

    protected abstract string BundlePrefix { get; }

    private static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }

    public static string InAppPurchaseIDPrefix()
    {
        return Instance.BundlePrefix + ".";
    }

    public static string AchievementIDPrefix()
    {
        return Instance.BundlePrefix + "." + ACHIEVEMENT_PREFIX;
    }
}
