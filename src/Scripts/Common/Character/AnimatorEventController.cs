using UnityEngine;

public class AnimatorEventController : MonoBehaviour
{
}
