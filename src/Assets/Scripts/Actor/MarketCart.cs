using UnityEngine;

public class MarketCart : MonoBehaviour
{
    private static readonly int ExitHash = Animator.StringToHash("Exit");

    [SerializeField]
    private Animator marketCartAnimator;
    [SerializeField]
    private GameObject view;
    [SerializeField]
    private GameObject[] marketCartArrows;
    [SerializeField]
    private GameObject[] marketCartEndArrows;

    public Animator MarketCartAnimator { get { return marketCartAnimator; } }

    public GameObject[] MarketCartArrows { get { return marketCartArrows; } }

    public GameObject[] MarketCartEndArrows { get { return marketCartEndArrows; } }

    public void Show()
    {
        view.SetActive(true);
    }

    public void Hide()
    {
        view.SetActive(false);
        foreach (GameObject arrow in marketCartArrows)
        {
            arrow.SetActive(false);
        }
        foreach (GameObject arrow in marketCartEndArrows)
        {
            arrow.SetActive(false);
        }
    }

    public void PlayHeadstartExitAnimation()
    {
        marketCartAnimator.SetTrigger(ExitHash);
    }
}
