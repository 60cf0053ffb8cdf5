using UnityEngine;

public class BuddyTorsoFx : MonoBehaviour
{
}
