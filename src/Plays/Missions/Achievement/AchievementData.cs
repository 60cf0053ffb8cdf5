/// <summary>
/// Per-achievement statistics saved through SaveObject. The constructor sets ObjectID and loads
/// stored values immediately, and each property reads or writes its own named field with
/// GetProperty and SetProperty.
/// </summary>
public class AchievementData : SaveObject
{
	public AchievementData(string objectID) : base(true)
	{
		ObjectID = objectID;
		Load();
	}

	private const string TOTAL_SESSIONS = "TotalSessions";
	private const string TOTAL_RUNNING_TIME = "TotalRunningTime";
	private const string AVAILABLE_NODE = "AvailableNode";

	public int TotalSessions
	{
		get { return GetProperty<int>(TOTAL_SESSIONS); }
		set { SetProperty(value, TOTAL_SESSIONS); }
	}

	public float TotalRunningTime
	{
		get { return GetProperty<float>(TOTAL_RUNNING_TIME); }
		set { SetProperty(value, TOTAL_RUNNING_TIME); }
	}

	public int AvailableNode
	{
		get { return GetProperty<int>(AVAILABLE_NODE); }
		set { SetProperty(value, AVAILABLE_NODE); }
	}
}
