using UnityEngine;

public class PayTypeButton : MonoBehaviour
{
}
