using UnityEngine;

public class ShootingController : MonoBehaviour
{
    public bool IsActive { get; set; }

    public void GameTouchHandler_HandlerTouchButton_OnClick()
    {
        if (IsActive && GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.ShootBySingleMode();
        }
    }
}
