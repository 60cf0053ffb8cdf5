using UnityEngine;

public class CharacterRigController : MonoBehaviour
{
}
