using System;
using UnityEngine;

/// <summary>
/// Wrapper of the in-app purchase store, an outside service that isn't rebuilt: no product list comes back and every
/// purchase answers unpaid, unless a test's own call sets AnswersPaid (static: no scene, prefab or setting reaches it).
/// </summary>
public class IAPManager : MonoBehaviour
{
    private static IAPManager _instance;

    public static event Action<string> onGetUserId;

    public event Action onUpdateUI;

    public static bool AnswersPaid { get; set; }

    public static IAPManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("IAPManager").AddComponent<IAPManager>();
            }
            return _instance;
        }
    }

    public void RequestProductList()
    {
        Debug.Log("IAPManager: the store isn't reachable, no product list");
    }

    public ProductData GetProductData(string productId)
    {
        return null;
    }

    public void Purchase(string productId)
    {
        Purchase(productId, isPaid =>
        {
            if (isPaid)
            {
                GiftManager.Instance.PayGiftSusses(productId);
            }
        });
    }

    public void Purchase(string productId, Action<bool> onResult)
    {
        Debug.Log("IAPManager: purchase of " + productId + (AnswersPaid ? " paid" : " unpaid"));
        onResult(AnswersPaid);
    }
}
