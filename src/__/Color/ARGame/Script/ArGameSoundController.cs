using UnityEngine;

public class ArGameSoundController : MonoBehaviour
{
}
