using UnityEngine;

public class EnergyShopItem : StoreKitShopItem
{
}
