using UnityEngine;

public class ARMessageManager : MonoBehaviour
{
}
