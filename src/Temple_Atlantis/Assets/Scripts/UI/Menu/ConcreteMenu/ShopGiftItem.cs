using UnityEngine;

public class ShopGiftItem : MonoBehaviour
{
}
