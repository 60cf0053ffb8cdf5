using UnityEngine;

public class ExcessiveBlack : MonoBehaviour
{
}
