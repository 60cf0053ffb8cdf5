using UnityEngine;

public class MarketCart : MonoBehaviour
{
}
