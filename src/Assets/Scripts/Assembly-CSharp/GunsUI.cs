public class GunsUI : BaseUI
{
    public bool LockSceneOperation { get; private set; }

    public void SelectionGun()
    {
        if (LockSceneOperation)
            return;

        LockSceneOperation = true;
        GunViewController.Instance.ChooseGun(GunViewController.Instance.CurrentGunID);
        UIManager.Instance.OpenPreScreen();
    }

    public override void UpdateUI()
    {
        LockSceneOperation = false;
    }
}
