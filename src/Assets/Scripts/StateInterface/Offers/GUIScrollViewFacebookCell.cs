/*
 * Scroll-view cell that reports itself active only while FacebookManager says no user is logged
 * in.
 */
using UnityEngine;

public class GUIScrollViewFacebookCell : GUIScrollViewFixedCell
{
    public override bool IsCellActive {
        get {
            return !FacebookManager.IsLoggedIn;
        }
    }
}
