/*
 * Vertical progress bar built from two stacked images: progressBar shows the settled value and
 * overlayProgressBar previews a new gain. Setting Progress clamps the value to [0,1]. A drop
 * resizes both images at once through UpdateProgress. A rise starts MayhemAnimation, which first
 * grows a white overlay, then fades it to the bar colour and finally grows the main bar. Both
 * images are hidden whenever progress is effectively zero.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MayhemProgressBarUI : MonoBehaviour
{
    #region Serializable Fields______________________________________________

    [SerializeField]
    private Image progressBar;

    [SerializeField]
    private Image overlayProgressBar;

    /// <summary>
    /// Backing field, written only through Progress.
    /// </summary>
    private float progress;

    /// <summary>
    /// Width and full height of the fill area, set by RepositionForCell.
    /// </summary>
    [SerializeField]
    private Vector2 barDimensions;

    private bool isShown;

    /// <summary>
    /// Inset applied on each side of the cell.
    /// </summary>
    [SerializeField]
    private int fillOffset = 5;

    /// <summary>
    /// Minimum drawn height, so a small non-zero value still shows a visible bar.
    /// </summary>
    [SerializeField]
    private int minYDimension;

    [SerializeField]
    private float mayhemPointsAnimDelay = 0.5f;

    #endregion Serializable Fields___________________________________________


    #region Properties_______________________________________________________

    /// <summary>
    /// Toggles both images only when the value changes. MayhemAnimation writes isShown directly,
    /// bypassing this.
    /// </summary>
    bool IsShown
    {
        get { return isShown; }
        set
        {
            if (isShown != value)
            {
                isShown = value;

                progressBar.gameObject.SetActive(value);
                overlayProgressBar.gameObject.SetActive(value);
            }
        }
    }

    /// <summary>
    /// Progress value (in [0,1] interval)
    /// </summary>
    public float Progress
    {
        get { return progress; }
        // Negative values store 0 without resizing anything. Values above 1 are reassigned as 1
        // through this setter, so the normal rise handling runs; for example, 1.4 animates to a
        // full bar. Increases no larger than float.Epsilon do nothing.
        set
        {
            if (value < 0)
            {
                progress = 0;
            }
            else if (value > 1)
            {
                Progress = 1;
            }
            else
            {
                float previousProgress = progress;

                progress = value;

                if (progress < previousProgress)
                {
                    UpdateProgress();
                }
                else if (progress - previousProgress > float.Epsilon)
                {
                    HandleOnMayhemPointsIncreased();
                }
            }
            // Runs after every assignment and hides the bar whenever progress ends up at about
            // zero.
            if (progress < float.Epsilon) IsShown = false;
        }
    }
    #endregion Properties____________________________________________________


    #region World Layout______________________________________________________
    /// <summary>
    /// For example, a 100×400 cell with an offset of 5 gives a 90×390 bar placed at local y = -400
    /// × 0.5 + 5 = -195.
    /// </summary>
    public void RepositionForCell(LayoutCellInfo info)
    {
        barDimensions = new Vector2(info.cellRect.width - 2 * fillOffset,
                                                            info.cellRect.height - 2 * fillOffset);
        transform.localPosition = new Vector3(0.0f,
                                                                 -info.cellRect.height * 0.5f + fillOffset, 0.0f);
    }
    #endregion Layout_________________________________________________________


    #region Unity methods____________________________________________________
    /// <summary>
    /// Both images stay hidden until the first gain or a call to Show.
    /// </summary>
    void Awake()
    {
        progressBar.gameObject.SetActive(false);
        overlayProgressBar.gameObject.SetActive(false);
    }

    #endregion Unity methods_________________________________________________


    #region Public methods____________________________________________________
    public void Show()
    {
        IsShown = true;
    }

    public void Hide()
    {
        IsShown = false;
    }

    public void SetColor(Color newColor)
    {
        progressBar.color = newColor;
    }
    #endregion Public methods_________________________________________________


    #region Events handlers___________________________________________________
    private void HandleOnMayhemPointsIncreased()
    {
        // Each gain starts another coroutine without stopping earlier ones, so several can
        // overlap; the last to finish sets the final size.
        StartCoroutine(MayhemAnimation());
    }

    /// <summary>
    /// Height is the full height times progress, with at least minYDimension; for example, 390 ×
    /// 0.5 = 195. Both rects get the same size and are positioned with their centre half a height
    /// above a fixed local Y of -194, so they grow upward from the same base.
    /// </summary>
    private void UpdateProgress()
    {
        float barHeight = barDimensions.y * Progress;
        RectTransform rTr = overlayProgressBar.rectTransform;
        float barWidth = barDimensions.x;
        float barHeght;
        if (barHeight < minYDimension) barHeght = minYDimension;
        else barHeght = barHeight;
        Vector2 newBarSize = new Vector2(barWidth, barHeght);
        progressBar.rectTransform.sizeDelta = newBarSize;
        rTr.sizeDelta = newBarSize;
        RectTransform rctrans = overlayProgressBar.rectTransform;
        float posY = -194 + overlayProgressBar.rectTransform.sizeDelta.y / 2;
        rctrans.SetLocalPositionY(posY);
        progressBar.rectTransform.SetLocalPositionY(progressBar.rectTransform.sizeDelta.y / 2 - 194);
        // Hides both images when progress has dropped to about zero.
        IsShown = Progress > float.Epsilon;
    }

    private IEnumerator MayhemAnimation()
    {
        overlayProgressBar.color = Color.white;
        // Captured once, so Progress changes during the waits do not alter the size this run
        // applies.
        float nextYDimension = barDimensions.y * Progress;

        overlayProgressBar.rectTransform.sizeDelta = new Vector2(barDimensions.x,
                                                                 nextYDimension < minYDimension ? minYDimension : nextYDimension);
        overlayProgressBar.rectTransform.SetLocalPositionY(overlayProgressBar.rectTransform.sizeDelta.y / 2 - 194);

        // Writes isShown directly, so only the overlay is activated here and the main bar stays as
        // it was.
        if (Progress > float.Epsilon)
        {
            overlayProgressBar.gameObject.SetActive(true);
            isShown = true;
        }

        yield return new WaitForSeconds(mayhemPointsAnimDelay);

        // After the first delay the overlay fades from white to the bar colour over the same
        // delay, and only then is the main bar resized.
        TweenColor.SetColor(overlayProgressBar.gameObject, progressBar.color, mayhemPointsAnimDelay);

        yield return new WaitForSeconds(mayhemPointsAnimDelay);

        progressBar.rectTransform.sizeDelta = new Vector2(barDimensions.x,
                                                          nextYDimension < minYDimension ? minYDimension : nextYDimension);
        progressBar.rectTransform.SetLocalPositionY(progressBar.rectTransform.sizeDelta.y / 2 - 194);

        // The main bar is shown only if progress is still above zero when the animation ends.
        if (Progress > float.Epsilon)
        {
            progressBar.gameObject.SetActive(true);
            isShown = true;
        }

        yield return null;
    }
    #endregion Event handlers_________________________________________________
}
