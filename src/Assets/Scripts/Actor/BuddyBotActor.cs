using UnityEngine;

public class BuddyBotActor : SingletonMonoBehaviour<BuddyBotActor>
{
}
