using UnityEngine;

public class GUIShopItemBuyAnimationControl : SingletonMonoBehaviour<GUIShopItemBuyAnimationControl>
{
}
