/*
 * Publishes BuddyRig's inherited JetpackFX as a public, read-only GameObject property.
 */
using UnityEngine;

public class RailgunRig : BuddyRig
{
    public GameObject JetpackFX
    {
        get { return base.JetpackFX; }
    }
}
