/*
 * Switches a knight's hat between a static model and an animated moving copy and shows a hat
 * effect. IsHat gates the start, end and effect steps.
 */
using UnityEngine;

public class RoseKnightHat : MonoBehaviour {

    [SerializeField]
    Animator animator;
    [SerializeField]
    GameObject roseKnightHat;
    [SerializeField]
    GameObject roseKnightHatMove;
    [SerializeField]
    GameObject hatEffect;

    public  readonly  int IsHadMove = Animator.StringToHash("hadMove");

    public bool IsHat = true;

    /// <summary>
    /// Activates the animator object and hides the static hat, clearing any pending hadMove trigger
    /// so an old one does not fire.
    /// </summary>
    public void StartHatMove()
    {
        if(IsHat)
        {
            animator.gameObject.SetActive(true);
            roseKnightHat.SetActive(false);
            animator.ResetTrigger(IsHadMove);
        }
    }

    /// <summary>
    /// Zeroes the moving copy's world position, whereas EndHatMove zeroes its local position.
    /// </summary>
    void Inithat()
    {
        roseKnightHatMove.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Restores the static hat, resets the moving copy's local position and hides the effect.
    /// </summary>
    public void EndHatMove()
    {
        if (IsHat)
        {
            animator.gameObject.SetActive(false);
            roseKnightHatMove.transform.localPosition = Vector3.zero;
            roseKnightHat.SetActive(true);
            hatEffect.SetActive(false);
        }
    }

    public void HatEvent()
    {
        if (IsHat)
        {
            hatEffect.SetActive(true);
        }
    }

    /// <summary>
    /// Ignores IsHat and always shows the static hat.
    /// </summary>
    public void ShowRoseHat()
    {
        roseKnightHat.SetActive(true);
        animator.gameObject.SetActive(false);
    }
}
