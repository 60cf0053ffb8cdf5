/*
 * Base for epic title sequences: each carries a serialized id that EpicTitlesContainer keys on,
 * and its hooks do nothing unless a subclass overrides them.
 */
using UnityEngine;
using System;

public abstract class GUIEpicSequence : MonoBehaviour
{
    [SerializeField] EpicTitleId epicTitleId;

    public EpicTitleId EpicTitleId
    {
        get { return epicTitleId; }
    }

    /// <summary>
    /// Resumes the game, hides the ScreenShotManager and re-enables the third-person camera.
    /// </summary>
    public static void CompleteTimer()
    {
        GameStateMachine.Instance.Resume();
        SingletonMonoBehaviour<ScreenShotManager>.Instance.Hide();
        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.EnableCamera();
    }

    public virtual void Stop() { }
    public virtual void Run(bool ignoreGameState = false) { }
    public virtual void Play(Action onFinished = null, bool forsePlay = false) { }
    public virtual void Clean() { }
    public virtual void PreloadIcons() { }
}
