using UnityEngine;

public class LockedLevelContentManager : SingletonMonoBehaviour<LockedLevelContentManager>
{
}
