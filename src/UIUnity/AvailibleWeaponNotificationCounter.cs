/*
 * Shows a badge with the number of guns that can currently be bought, read from the gun view
 * controller each time the control is shown, and hides the badge when that number is zero.
 */
using UnityEngine;

public class AvailibleWeaponNotificationCounter : GUIControl
{
    public override void Show(System.Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        int availibleWeaponsCount = SingletonMonoBehaviour<GunViewController>.Instance.BuyableGunsCount;

        if (availibleWeaponsCount == 0)
        {
            this.background.SetActive(false);
        }
        else
        {
            // The label is set before the badge is activated, so the old count is never shown.
            this.countLabel.text = availibleWeaponsCount.ToString();
            this.background.SetActive(true);
        }
    }

    [SerializeField]
    private tk2dTextMesh countLabel;

    [SerializeField]
    private GameObject background;
}
