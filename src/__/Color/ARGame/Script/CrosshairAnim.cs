using UnityEngine;

public class CrosshairAnim : MonoBehaviour
{
}
