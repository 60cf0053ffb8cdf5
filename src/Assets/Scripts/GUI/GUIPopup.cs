/*
 * Base popup that blocks touches while it animates, defers showing during active gameplay unless
 * allowed in game, and preloads an optional icon texture from streaming assets. Show and Hide each
 * increase the touch block before calling the base animation and decrease it in the completion
 * callback. Static events report when a popup is about to show and when one has finished hiding.
 */
using UnityEngine;


public class GUIPopup : GUIControl
{
    #region Fields

    /// <summary>
    /// Set when Show was refused during gameplay, so a later Show can be issued; every Show call
    /// clears it first.
    /// </summary>
    public bool NeedShow
    {
        get; 
        set;
    }

    private const string TEXTURES_FOLDER_PATH = "Textures/Popups";

    [SerializeField]
    private UIPopupIDEnum popupID;

    [SerializeField]
    private tk2dUIItem closeButton;

    [SerializeField]
    protected tk2dTextMesh title;

    /// <summary>
    /// Invoked from OnDisable, so it runs whenever the popup object is disabled, not only after
    /// Hide.
    /// </summary>
    public System.Action OnHideEndAction;

    [SerializeField]
    private bool isAvailibleInGame;

    protected float cleanupDelay;

    [SerializeField]
    protected tk2dSpriteFromTexture iconToPreload;

    [SerializeField]
    protected string iconToPreloadName;

    #endregion

    #region Properties

    /// <summary>
    /// Subclasses return true to leave the shared touch blocker untouched.
    /// </summary>
    protected virtual bool IsPopupIgnoreBlockTouches
    {
        get
        {
            return false;
        }
    }


    public UIPopupIDEnum PopupID
    {
        get
        {
            return popupID;
        }
    }

    public tk2dTextMesh Title
    {
        get
        {
            return title;
        }
    }

    /// <summary>
    /// For example, with the name "icon" this is the streaming assets path followed by
    /// /Textures/Popups/&lt;current platform&gt;/icon.png.
    /// </summary>
    protected string IconFullPath
    {
        get
        {
            return Application.streamingAssetsPath + "/" + TEXTURES_FOLDER_PATH + "/" + tk2dSystem.CurrentPlatform + "/" + iconToPreloadName + ".png";
        }
    }

    #endregion

    #region Delegates

    public static event System.Action<GUIPopup> OnPopupWillShow;
    public static event System.Action<GUIPopup> OnPopupWasHide;
    
    #endregion

    #region Factory methods
    #endregion

    #region Events


    #endregion

    #region Public methods


    #endregion

    #region Protected methods

    protected virtual void OnEnable()
    {
        if (closeButton != null)
        {
            closeButton.OnClick += CloseButtonClicked;
        }
    }

    protected virtual void OnDisable()
    {
        if (closeButton != null)
        {
            closeButton.OnClick -= CloseButtonClicked;
        }

        if (OnHideEndAction != null)
        {
            OnHideEndAction();
        }
    }

    public override void Show(System.Action<GUIControl> onFinished = null, bool immediately = false, float delay = 0, bool callInvokes = false)
    {
        NeedShow = false;
        // Deferred while a run is active and the actor has not fully collided; nothing else
        // happens, including the icon preload.
        if (!isAvailibleInGame &&
            GameStateMachine.Instance.CurrentState == GameState.IsRunning &&
            !SingletonMonoBehaviour<Actor>.Instance.isFullCollided)
        {
            NeedShow = true;
            return;
        }

        ShowPopupAvailible(onFinished, immediately, delay, callInvokes);

        if (iconToPreload != null)
        {
            // Texture loading is asynchronous; if the sprite is gone when it arrives, the texture
            // is unloaded instead of applied.
            TextureCache.LoadTextureAsync(IconFullPath, TextureDataSource.StreamingAssets, TextureFormat.RGBA32, false, delegate(Texture2D texture)
                {
                    if (iconToPreload != null)
                    {
                        iconToPreload.texture = texture;
                        // One pixel per meter, so the sprite's world size equals the texture's
                        // pixel size.
                        iconToPreload.spriteCollectionSize.type = tk2dSpriteCollectionSize.Type.PixelsPerMeter;
                        iconToPreload.spriteCollectionSize.pixelsPerMeter = 1f;
                        iconToPreload.ForceBuild();
                    }
                    else
                    {
                        TextureCache.UnloadTexture(IconFullPath);
                    }
                });
        }
    }

    private void ShowPopupAvailible(System.Action<GUIControl> onFinished = null, bool immediately = false, float delay = 0, bool callInvokes = false)
    {
        // Each increase is matched by the decrease in the completion callback, keeping the
        // blocker's count balanced.
        IncreaseTouchBlock();

        var _onFinished = new System.Action<GUIControl>(delegate(GUIControl obj)
        {
            if (onFinished != null)
            {
                // The caller's callback receives this popup rather than the argument the base
                // class passes in.
                onFinished.Invoke(this);
            }
            DecreaseTouchBlock();
        });

        PreShowActions();
        SoundsManager.Play("ShowPopUp");
        base.Show(_onFinished, immediately, delay, callInvokes);
    }

    protected virtual void PreShowActions()
    {
        if (OnPopupWillShow != null)
        {
            OnPopupWillShow(this);
        }
    }

    protected virtual void AfterHideAction()
    {
        if (OnPopupWasHide != null)
        {
            OnPopupWasHide(this);
        }
    }

    public override void Hide(System.Action<GUIControl> onFinished = null, bool immediately = false, float delay = 0, bool callInvokes = false)
    {
        IncreaseTouchBlock();

        System.Action<GUIControl> localHiddenAction = new System.Action<GUIControl>(delegate(GUIControl obj)
        {
            if (onFinished != null)
            {
                onFinished.Invoke(this);
            }

            // Order on completion: caller callback, hide event, icon release, then touch unblock.
            AfterHideAction();
            
            if (iconToPreload != null)
            {
                iconToPreload.Clear();
                iconToPreload.texture = null;
                TextureCache.UnloadTexture(IconFullPath);
            }

            DecreaseTouchBlock();
        });

        base.Hide(localHiddenAction, immediately, delay, callInvokes);
    }

    private void IncreaseTouchBlock()
    {
        if (!IsPopupIgnoreBlockTouches)
        {
            SingletonMonoBehaviour<SRPopupTouchBlocker>.Instance.IncreaseTouchBlock(this);
        }
    }

    private void DecreaseTouchBlock()
    {
        if (!IsPopupIgnoreBlockTouches)
        {
            SingletonMonoBehaviour<SRPopupTouchBlocker>.Instance.DecreaseTouchBlock(this);
        }
    }

    protected virtual void CloseButtonClicked()
    {
        // Records the current screen's ID as the scene name; for the heroes screen, the current
        // gun ID is appended, as in "HeroesUI-<gun id>".
        if (UIManager.Instance.CurrentScreen != null)
        {
            if (UIManager.Instance.CurrentScreen.ID == UIScreens.HeroesUI)
            {
                DlogManager.CurrentSceneName = string.Format("{0}-{1}", UIManager.Instance.CurrentScreen.ID, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID);
            }
            else
            {
                DlogManager.CurrentSceneName = UIManager.Instance.CurrentScreen.ID.ToString();
            }
        }

        Hide();
    }


    #endregion

    #region Private methods

    #endregion

    #region Inner and Anonymous classes

    #endregion
}
