using UnityEngine;

public class BuddyHomeAnimationController : SingletonMonoBehaviour<BuddyHomeAnimationController>
{
}
