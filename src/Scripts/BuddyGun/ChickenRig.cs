/*
 * Chicken variant whose own hat field backs a Hat property that hides BuddyRig's.
 */
using UnityEngine;

public class ChickenRig : BuddyRig
{
    [SerializeField]
    private Animator hat;

    public Animator Hat
    {
        get { return hat; }
    }
}
