/*
 * Forwards clicks on a touch button to the shooting controller, but only while the game screen or
 * the first-launch screen is current.
 */
using UnityEngine;

public class TouchButton : MonoBehaviour
{
    [SerializeField]
    private GameObject touchButton;

    void Start()
    {
        UIEventListener.Get(touchButton).onClick += touchButtonClicked;
    }

    private void touchButtonClicked(GameObject obj)
    {
        // 诡异的问题修复，..
        if(UIManager.Instance.CurrentScreen == null)
        {
            // With no current screen the click is ignored.
            return;
        }

        if (UIManager.Instance.CurrentScreen.ID == UIScreens.GameUI || UIManager.Instance.CurrentScreen.ID == UIScreens.FirstLaunchUI)
        {
            GunViewController.Instance.ShootingControllerInstance.GameTouchHandler_HandlerTouchButton_OnClick();
        }
    }
}
