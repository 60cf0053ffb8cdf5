using UnityEngine;

public class HeightTransitionChunkData : MonoBehaviour
{
}
