using UnityEngine;

// Loads the platform part of the publisher SDK. No platform SDK is present here: exit quits the application
// itself, and the CD-key view is not available.
public class LoadSkyNet : SingletonMonoBehaviour<LoadSkyNet>, ISkyNet
{
    public ISkyNet GetISkyNet()
    {
        return this;
    }

    public void RequestExit()
    {
        Application.Quit();
    }

    public void OpenCDKeyView()
    {
        Debug.Log("LoadSkyNet: the CD-key view is not available");
    }
}
