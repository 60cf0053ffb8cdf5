using UnityEngine;

public class BuddyCollisionTracker : MonoBehaviour
{
}
