using UnityEngine;
using UnityEngine.UI;

public class ArGamePauseUI : MonoBehaviour
{
    [SerializeField]
    private Button continueButton;

    [SerializeField]
    private Button gotoMapButton;

    private void Start()
    {
        this.continueButton.onClick.AddListener(this.OnContinue);
        this.gotoMapButton.onClick.AddListener(this.OnGotoMap);
    }

    public void OpenUI()
    {
        this.gameObject.SetActive(true);
    }

    private void OnContinue()
    {
        Time.timeScale = 1;
        ARGameController.Instance.arGameState = ARGameController.ARGameState.Run;
        this.gameObject.SetActive(false);
    }

    public void OnGotoMap()
    {
        Time.timeScale = 1;
        this.gameObject.SetActive(false);
        UIManager.Instance.UICamera.enabled = true;
        UIManager.Get(UIScreens.MapUI).Open(false);
        Destroy(ARGameController.Instance.gameObject);
    }
}
