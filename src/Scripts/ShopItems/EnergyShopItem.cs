public class EnergyShopItem : StoreKitShopItem
{
    protected override void OnPurchaseComplete(SwrveReward reward)
    {
        SingletonMonoBehaviour<EnergyManager>.Instance.ChangeEnergyAmountToValue(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount + Quantity);
        base.OnPurchaseComplete(reward);
    }
}
