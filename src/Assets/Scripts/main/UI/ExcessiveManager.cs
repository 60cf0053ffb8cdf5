using UnityEngine;

public class ExcessiveManager : MonoBehaviour
{
}
