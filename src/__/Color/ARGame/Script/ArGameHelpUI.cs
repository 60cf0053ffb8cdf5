using UnityEngine;

public class ArGameHelpUI : MonoBehaviour
{
}
