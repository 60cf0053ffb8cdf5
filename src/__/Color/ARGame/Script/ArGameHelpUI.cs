using UnityEngine;
using UnityEngine.UI;

public class ArGameHelpUI : MonoBehaviour
{
    [SerializeField]
    private Button closeButton;

    private void Start()
    {
        this.closeButton.onClick.AddListener(this.OnClose);
    }

    public void OpenUI()
    {
        this.gameObject.SetActive(true);
    }

    private void OnClose()
    {
        this.gameObject.SetActive(false);
    }
}
