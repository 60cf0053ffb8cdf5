using UnityEngine;

public class BuddyLegsFx : MonoBehaviour
{
}
