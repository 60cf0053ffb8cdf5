using UnityEngine;

public class EffectControl : MonoBehaviour
{
}
