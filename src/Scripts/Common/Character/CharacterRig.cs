/*
 * Base rig that owns a character's Animator and creates its avatar and behaviour objects as
 * children, connecting each to that animator.
 */
using UnityEngine;


public class CharacterRig : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private CharacterAvatar avatar;
    [SerializeField]
    private CharacterBehaviour behaviour;

    private CharacterAvatar avatarInstance;

    public Animator Animator
    {
        get { return animator; }
    }
    public CharacterAvatar Avatar
    {
        // On first read, instantiates the avatar prefab, names it like the prefab, parents it here
        // and gives it this Animator so its bone paths resolve. The prefab must carry a
        // CharacterAvatar.
        get
        {
            if (avatarInstance == null)
            {
                var avatarObj = GameObject.Instantiate(avatar.gameObject) as GameObject;
                avatarObj.name = avatar.gameObject.name;
                avatarObj.transform.parent = transform;
                avatarInstance = avatarObj.GetComponent<CharacterAvatar>();
                avatarInstance.Skeleton = Animator;
            }
            return avatarInstance;
        }
    }

    public CharacterBehaviour Behaviour
    {
        get
        {
            return behaviour;
        }
        // Switches the animator's controller to the behaviour's and links the behaviour back to
        // this rig; assigning null throws.
        set
        {
            behaviour = value;
            Animator.runtimeAnimatorController = behaviour.RuntimeController;
            behaviour.Rig = this;
        }
    }

    /// <summary>
    /// Spawns the prefab as a child and installs it through the Behaviour setter; a second call
    /// leaves the earlier instance in place but unreferenced.
    /// </summary>
    public virtual CharacterBehaviour AddBehaviour(CharacterBehaviour behaviourPrefab)
    {
        var behaviourObj = GameObject.Instantiate(behaviourPrefab.gameObject) as GameObject;
        behaviourObj.name = behaviourPrefab.gameObject.name;
        behaviourObj.transform.parent = transform;
        Behaviour = behaviourObj.GetComponent<CharacterBehaviour>();
        return Behaviour;
    }


}
