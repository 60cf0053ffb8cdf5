using UnityEngine;

public class BuddyGameOverRenderControl : SingletonMonoBehaviour<BuddyGameOverRenderControl>
{
}
