/*
 * Level trigger that asks the purchase button to appear for its configured purchase type every
 * time something enters it; stay and exit do nothing.
 */
using UnityEngine;
using TinyTeam;
using TinyTeam.UI;

public class InGamePurchaseTrigger : LevelComponent, ICollisionHandler
{
    [Override]
    [SerializeField]
    private InGamePurchaseType purchaseType;

    #region level components delegates

    public void OnTriggerEntered(Collider my, Collider other)
    {
        GamePurchaseButton.FireNeedShowPurchaseButtonEvent(purchaseType);
    }

    public void OnTriggerStayed(Collider my, Collider other)
    {
    }

    public void OnTriggerExited(Collider my, Collider other)
    {
    }

    #endregion
}
