/// <summary>
/// Starts the second wind (a free dash) after a resurrection and tells when it runs
/// </summary>
public class SecondWindMeterManager : SingletonMonoBehaviour<SecondWindMeterManager>
{
    public bool IsSecondWindStarted
    {
        get { return SingletonMonoBehaviour<AbilityManager>.Instance.SecondWindAbility.IsActived; }
        set { SingletonMonoBehaviour<AbilityManager>.Instance.SecondWindAbility.IsActived = value; }
    }
}
