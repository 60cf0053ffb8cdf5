/*
 * Publishes BuddyRig's inherited Hat as a public, read-only Animator property.
 */
using UnityEngine;

public class ChickenRig : BuddyRig
{
    public Animator Hat
    {
        get { return base.Hat; }
    }
}
