/*
 * Two-tab bar that switches between the heroes screen and the guns screen. Start wires both
 * buttons and tints them from currentButtonType, which is set in the inspector. The active tab is
 * tinted green and the other blue.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroavigationBar : MonoBehaviour
{
    public enum ButtonType
    {
        HeroButton,
        GunButton
    }
    [SerializeField]
    private Button heroButton;
    [SerializeField]
    private Button gunButton;
    public HeroavigationBar.ButtonType currentButtonType;
    private Color greenButtonBack = new Color(0.47058824f, 0.77254903f, 0.12941177f);
    private Color blueButtonBack = new Color(0.05490196f, 0.6901961f, 0.91764706f);

    private void Start()
    {
        // Handlers read UIManager.Instance.CurrentScreen.ID, so a current screen must exist
        // whenever either tab is clicked.
        UIEventListener.Get(heroButton.gameObject).onClick += new UIEventListener.VoidDelegate(OpenHeroesUI);
        UIEventListener.Get(gunButton.gameObject).onClick += new UIEventListener.VoidDelegate(OpenGunsUI);
        SetButtontate(currentButtonType);
    }

    private void OpenGunsUI(GameObject go)
    {
        // Reopens GunsUI only if it is not already current. The guide is hidden, the navigation is
        // shown and the guide check runs even when the screen was already open.
        if (UIManager.Instance.CurrentScreen.ID != UIScreens.GunsUI)
        {
            UIManager.Get(UIScreens.GunsUI).Open(true);
        }
        GuideManager.Instance.TryHideGuide();
        UIManager.Instance.OnShowNavigation();
        if (UIManager.Instance.navigationBar != null)
        {
            UIManager.Instance.navigationBar.CheckGuide();
        }
    }

    private void OpenHeroesUI(GameObject go)
    {
        if (UIManager.Instance.CurrentScreen.ID != UIScreens.HeroesUI)
        {
            UIManager.Get(UIScreens.HeroesUI).Open(true);
        }
    }

    /// <summary>
    /// HeroButton tints the hero tab green and the gun tab blue; any other value does the reverse.
    /// </summary>
    public void SetButtontate(ButtonType buttonType)
    {
        if (buttonType == ButtonType.HeroButton)
        {
            heroButton.image.color = this.greenButtonBack;
            gunButton.image.color = this.blueButtonBack;
        }
        else
        {
            heroButton.image.color = this.blueButtonBack;
            gunButton.image.color = this.greenButtonBack;
        }
    }
}
