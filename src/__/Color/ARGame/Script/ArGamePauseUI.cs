using UnityEngine;

public class ArGamePauseUI : MonoBehaviour
{
}
