/*
 * Gathers the child GUIOfferCoin components on Start, and HideCoins starts each coin's hide
 * animation after its own random delay of up to half a second.
 */
using UnityEngine;

public class GUIResultScreenCoinsGift : MonoBehaviour
{
    private const float COIN_SHOW_HIDE_MAX_DELAY = 0.5f;

    [SerializeField]
    private float hideDelay;

    private GUIOfferCoin[] coins;

    private void Start()
    {
        coins = GetComponentsInChildren<GUIOfferCoin>();
    }

    public void HideCoins()
    {
        foreach (var coin in coins)
        {
            float randomDelay = Random.Range(0f, COIN_SHOW_HIDE_MAX_DELAY);
            coin.PlayHideAnimation(randomDelay);
        }
    }
}
