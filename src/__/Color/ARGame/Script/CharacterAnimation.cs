using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
}
