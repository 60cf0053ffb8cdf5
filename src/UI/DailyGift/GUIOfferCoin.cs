/*
 * Hides an offer coin after a delay by playing a take sound, calling SetEndState on any TweenScale
 * on the coin, and cloning coinHideFx through ObjectPoolHelper as a sibling at the coin's local
 * position and rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIOfferCoin : MonoBehaviour 
{
    [SerializeField] private GameObject coinHideFx;
    
	public void PlayHideAnimation(float delay)
    {
        StartCoroutine(HideAnimation(delay));
    }
    
    private IEnumerator HideAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);

        SoundsManager.Play("ResultScreenCoinTake");

        var ts = GetComponent<TweenScale>(); 
        if (ts != null)
        {
            ts.SetEndState(0f, null);
        }
        
        Transform fxTransform = ObjectPoolHelper.Clone(coinHideFx, false, null).transform;
        fxTransform.parent = transform.parent;
        fxTransform.localPosition = transform.localPosition;
        fxTransform.localRotation = transform.localRotation;
    }
}
