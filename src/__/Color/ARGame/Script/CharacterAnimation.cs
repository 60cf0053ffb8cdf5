using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
    private static readonly int ShootHash = Animator.StringToHash("Shoot");

    [SerializeField]
    private Animator animator;

    public void Shoot()
    {
        this.animator.SetTrigger(ShootHash);
    }
}
