using UnityEngine;

public class ShopManager : SingletonMonoBehaviour<ShopManager>
{
}
