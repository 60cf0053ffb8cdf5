using UnityEngine;

// Result-screen pictures to share: the screenshot camera takes them, the share goes through the publisher SDK (SkyNet),
// which has no share here.
public class DRAROLIXScreenShotManager : SingletonMonoBehaviour<DRAROLIXScreenShotManager>
{
    private bool isOldLevel;
    private ResultSceneType lastResultSceneType;

    // a run starts: is its level one the player has passed before?
    public void StartGame()
    {
        isOldLevel = Profile.Instance.CurrentNode < Profile.Instance.AvailableNode;
    }

    public bool IsOldLevel()
    {
        return isOldLevel;
    }

    public bool HasCapturePicture()
    {
        return proCore.lastScreenShotTexture != null;
    }

    public void TakeScreenShot(ShotType shotType, ResultSceneType resultSceneType)
    {
        lastResultSceneType = resultSceneType;
        if (ScreenShotCamera.Instance != null)
        {
            ScreenShotCamera.Instance.UpdateInfo();
        }
    }

    public string GetShareMsg()
    {
        return LocalisationManager.Instance.GetResultScreenShareMessage(lastResultSceneType.ToString());
    }

    public void SharePhoto()
    {
        if (!HasCapturePicture())
        {
            return;
        }
        SkyNet.OnWeChatInvite();
    }
}
