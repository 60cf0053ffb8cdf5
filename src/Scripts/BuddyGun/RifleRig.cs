/*
 * Variant adding a serialized hair animator separate from BuddyRig's private one.
 */
using UnityEngine;

public class RifleRig : BuddyRig
{
    [SerializeField]
    private Animator hair;
}
