using UnityEngine;

public class PropsBase : MonoBehaviour
{
}
