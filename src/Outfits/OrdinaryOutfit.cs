/*
 * Shows and hides the outfit by switching its whole GameObject, after the base class raises it if
 * it was dropped.
 */
using UnityEngine;

public class OrdinaryOutfit : Outfit
{
    public override void Show()
    {
        base.Show();
        gameObject.SetActive(true);
    }

    public override void Hide()
    {
        base.Hide();
        gameObject.SetActive(false);
    }
}
