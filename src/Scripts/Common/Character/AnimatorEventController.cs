using UnityEngine;

public class AnimatorEventController : MonoBehaviour
{
    public Animator Animator { get; set; }

    public void SetTrigger(string triggerName)
    {
        if (Animator != null)
        {
            Animator.SetTrigger(triggerName);
        }
    }
}
