/*
 * Holds the animator controller that a CharacterRig installs when this behaviour is attached, and
 * links back to that rig.
 */
using UnityEngine;

public class CharacterBehaviour : MonoBehaviour
{
    [SerializeField]
    private RuntimeAnimatorController runtimeController;
    private CharacterRig rig;

    public RuntimeAnimatorController RuntimeController
    {
        get { return runtimeController; }
    }

    public CharacterRig Rig
    {
        get { return rig; }
        // Points a sibling AnimatorEventController, if present, at the new rig's animator; a null
        // rig leaves it unchanged.
        set
        {
            rig = value;
            if (rig != null)
            {
                AnimatorEventController controller = GetComponent<AnimatorEventController>();
                if (controller != null)
                {
                    controller.Animator = rig.Animator;
                }
            }
        }
    }

    /// <summary>
    /// Only logs a marker line.
    /// </summary>
    public void ShardEven()
    {
        Debug.Log("ShardEven-------------------------------------------");
    }
}
