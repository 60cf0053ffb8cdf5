using UnityEngine;

public class GUIShopItem : MonoBehaviour
{
}
