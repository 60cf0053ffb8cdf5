using UnityEngine;

public class CrosshairAnim : MonoBehaviour
{
    private static readonly int ShootHash = Animator.StringToHash("Shoot");

    [SerializeField]
    private Animator animator;

    private static CrosshairAnim instance;

    public static CrosshairAnim Instance
    {
        get { return CrosshairAnim.instance; }
    }

    private void Awake()
    {
        CrosshairAnim.instance = this;
    }

    public void ShootAnim()
    {
        this.animator.SetTrigger(ShootHash);
    }
}
