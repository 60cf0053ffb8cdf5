using UnityEngine;

public class LevelComponentLocationView : MonoBehaviour
{
}
