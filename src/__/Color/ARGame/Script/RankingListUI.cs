using UnityEngine;
using UnityEngine.UI;

public class RankingListUI : MonoBehaviour
{
    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private Text bestScoreText;

    private void Start()
    {
        this.closeButton.onClick.AddListener(this.OnClose);
    }

    public void OpenUI()
    {
        this.gameObject.SetActive(true);
        this.bestScoreText.text = ARGameController.Instance.OrScore.ToString();
    }

    private void OnClose()
    {
        this.gameObject.SetActive(false);
    }
}
