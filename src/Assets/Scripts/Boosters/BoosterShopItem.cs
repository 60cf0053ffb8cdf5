using UnityEngine;

public class BoosterShopItem : ShopItem
{
}
