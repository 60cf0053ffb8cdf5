/*
 * Hooks HandleRestorePurchases to the click of the tk2d UI item on the same object in Start;
 * RestorePurchasesCallback hooks that handler again and turns tk2d UI input back on.
 */
using UnityEngine;

public class RestorePurchases : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        this.GetComponent<tk2dUIItem>().OnClickUIItem += this.HandleRestorePurchases;
    }

    void HandleRestorePurchases(tk2dUIItem btn)
    {
    }

    void RestorePurchasesCallback(bool result)
	{
		this.GetComponent<tk2dUIItem>().OnClickUIItem += this.HandleRestorePurchases;
		
		tk2dUIManager.Instance.InputEnabled = true;
	}
}
