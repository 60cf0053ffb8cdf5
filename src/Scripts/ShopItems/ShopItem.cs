using UnityEngine;

public abstract class ShopItem : MonoBehaviour
{
}
