using UnityEngine;

public class DecorChunkSpawner : MonoBehaviour
{
}
