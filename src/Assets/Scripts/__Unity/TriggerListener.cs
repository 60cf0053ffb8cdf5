using UnityEngine;

public class TriggerListener : MonoBehaviour
{
}
