/*
 * Flash popup that plays an alpha tween on Open and closes itself when it finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakePictureEffectPopup : BaseUI
{
    [SerializeField]
    TweenAlpha AlphaTween;

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);

        AlphaTween.AddOnFinished(CloseWindow);
        AlphaTween.Play(true);
    }

    public override void UpdateUI()
    {

    }

    /// <summary>
    /// Removing every finish callback stops the one added in Open from piling up across later
    /// opens.
    /// </summary>
    void CloseWindow()
    {
        AlphaTween.ResetToBeginning();
        AlphaTween.RemoveAllOnFinished();
        CloseAndNoOpenPreWind(true);
    }
}
