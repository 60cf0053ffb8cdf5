using UnityEngine;

public class StoreKitShopItem : ShopItem
{
}
