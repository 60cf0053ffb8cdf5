/*
 * Slides the in-game HUD in from its start position, or back out, with one position tween.
 */
using UnityEngine;

public class ARGameRunUI : MonoBehaviour
{
    [SerializeField]
    private UITweenPosition tweenPos;

    public void OpenUI()
    {
        this.tweenPos.ResetToBeginning();
        this.tweenPos.PlayForward();
    }

    public void EndUI()
    {
        this.tweenPos.PlayReverse();
    }
}
