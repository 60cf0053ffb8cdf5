/*
 * Drives the live-broadcast toolbar, which has a main toggle button plus finish, pause, camera and
 * microphone buttons and a REC indicator. When no broadcast is running, the main button starts one
 * through BroadCastManager; once a broadcast is running, it expands or collapses the other
 * buttons. Most actions follow one pattern: subscribe a handler to a BroadCastManager or
 * SkyNetSDKController event, call the manager or SDK, then let the handler remove itself and
 * redraw from BroadCastManager.Instance.CurrentState. The openLive flag is shared by the click
 * handler, settingBroadcastButton and UpdateBroadcastUI. While ScreenRecordManager reports a
 * recording in progress, both redraw methods return without changing anything.
 */
using UnityEngine;
using UnityEngine.UI;

public class BroadcastLiveButtons : MonoBehaviour
{
    /// <summary>
    /// Main toggle: the Default image is shown when the toolbar is collapsed, the Open image when
    /// it is expanded, and the Bg image is enabled only while expanded.
    /// </summary>
    [SerializeField] private Button LiveBroadcast;
    [SerializeField] private Image LiveBroadcast_Default;
    [SerializeField] private Image LiveBroadcast_Open;
    [SerializeField] private Image LiveBroadcast_Bg;
  
    /// <summary>
    /// CallBackButtonStateUI swaps these two images: the pause image while the state is
    /// startBroadCast, the resume image while it is puaseBroadCast.
    /// </summary>
    [SerializeField] private Button pauseBroadcast;
    [SerializeField] private Image PauseBroadcast_Image;
    [SerializeField] private Image Resumebroadcast_Image;

    [SerializeField] private Button finlishBroadcast;
    
    
    /// <summary>
    /// The open and close images are set from the SDK result in OnEnableCameraState and are reset
    /// to closed when the broadcast stops.
    /// </summary>
    [SerializeField] private Button enableCamera;
    [SerializeField] private Image enableCamera_open;
    [SerializeField] private Image enableCamera_close;
    
    /// <summary>
    /// The microphone pair works like the camera pair: it is set by OnEnableMicrophoneState and
    /// reset to closed on stop.
    /// </summary>
    [SerializeField] private Button enableMicrophone;
    [SerializeField] private Image enableMicrophone_open;
    [SerializeField] private Image enableMicrophone_close;

    /// <summary>
    /// REC indicator group: REC_Play is shown while the state is startBroadCast and REC_Pause in
    /// any other non-idle state.
    /// </summary>
    [SerializeField] private GameObject gameobj_REC;
    [SerializeField] private GameObject gameobj_loading;
    [SerializeField] private Image REC_Pause;
    [SerializeField] private Image REC_Play;

    private bool showLiveAbout;

    /// <summary>
    /// True means the toolbar is expanded. When a broadcast is running, the first main-button click
    /// flips it from true to false and collapses the toolbar.
    /// </summary>
    private bool openLive = true;

    private bool teststate;

    /// <summary>
    /// Start runs once, so each click handler is attached only once even though the object is later
    /// switched on and off. The toolbar stays hidden until UpdateBroadcastUI activates it.
    /// </summary>
    private void Start()
    {
        UIEventListener.Get(LiveBroadcast.gameObject).onClick += liveBroadcast_OnClick;
        UIEventListener.Get(finlishBroadcast.gameObject).onClick += finlishBroadcast_OnClick;
        UIEventListener.Get(pauseBroadcast.gameObject).onClick += pauseBroadcast_OnClick;
        UIEventListener.Get(enableCamera.gameObject).onClick += enableCamera_OnClick;
        UIEventListener.Get(enableMicrophone.gameObject).onClick += enableMicrophone_OnClick;
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Shows or hides the alpha loading popup according to the flag.
    /// </summary>
    private void SetAlphaLoading(bool state)
    {
        if (state)
        {
            UIManager.Instance.ShowAlphaLoadingPopup();
        }
        else
        {
            UIManager.Instance.HideAlphaLoadingPopup();
        }
    }
    /// <summary>
    /// When idle, the first click for a profile opens the about popup and waits for
    /// BroadCastStartEvent to call StartBroadcast. Later clicks skip the popup and start
    /// initialisation directly, with the result arriving through BroadCastStateEvent. When not
    /// idle, the click only toggles the expanded state.
    /// </summary>
    private void liveBroadcast_OnClick(GameObject obj)
    {
        if (BroadCastManager.Instance.CurrentState == BroadCastState.idleBroadCast)
        {
            //显示直播介绍界面
            if (Profile.Instance.HasShowLiveAboutPopup == 0)
            {
                // The flag is set before the popup opens, so the popup appears once per profile no
                // matter how it is closed.
                Profile.Instance.HasShowLiveAboutPopup = 1;
                // Removing the handler before adding it keeps a single subscription when the
                // button is clicked repeatedly.
                BroadCastManager.BroadCastStartEvent -= StartBroadcast;
                BroadCastManager.BroadCastStartEvent += StartBroadcast;
                UIManager.Get(UIScreens.LiveAboutPopup).Open(false); 
            }
            else
            {
                UIManager.Instance.ShowLoadingPopup();
                // Remove-then-add again, so repeated clicks during loading do not make
                // CallBackBroadCastState run several times.
                BroadCastManager.BroadCastStateEvent -= CallBackBroadCastState;
                BroadCastManager.BroadCastStateEvent += CallBackBroadCastState;
                BroadCastManager.Instance.IniteBroadCast();
            }
        }
        else
        {
            // Example: with openLive true, a click sets it to false and
            // settingBroadcastButton(false) hides the finish, pause, camera and microphone
            // buttons.
            openLive = !openLive;
            settingBroadcastButton(openLive);
        }
    }

    /// <summary>
    /// Called through BroadCastStartEvent after the about popup. It unsubscribes itself first, so a
    /// later start event does not initialise the broadcast a second time.
    /// </summary>
    public void StartBroadcast()
    {
        BroadCastManager.BroadCastStartEvent -= StartBroadcast;
        UIManager.Instance.ShowLoadingPopup();
        BroadCastManager.BroadCastStateEvent += CallBackBroadCastState;
        BroadCastManager.Instance.IniteBroadCast();
    }


    /// <summary>
    /// Runs once per initialisation because it removes itself first. It decides the outcome from
    /// the state after init: still idle means failure and the collapsed layout, anything else means
    /// an expanded toolbar plus a SkyNet.BroadcastState call.
    /// </summary>
    private void CallBackBroadCastState()
    {
        BroadCastManager.BroadCastStateEvent -= CallBackBroadCastState;
        UIManager.Instance.HideLoadingPopup();
        showLiveAbout = true;
        if (BroadCastManager.Instance.CurrentState == BroadCastState.idleBroadCast)
        {
            //初始化失败
            settingBroadcastButton(false);
        }
        else
        {
            //操作按钮 初始化成功
            settingBroadcastButton(true);
            SkyNet.BroadcastState();
        }
    }


    /// <summary>
    /// Called with the screen being shown. During a broadcast, the gameplay screens show only the
    /// REC indicator, while the map, game-over and pause screens restore the layout from openLive.
    /// Any other screen activates the toolbar without changing its buttons. When idle, the toolbar
    /// is visible only on the map, game-over and pause screens.
    /// </summary>
    private void UpdateBroadcastUI(UIScreens obj)
    {
        if(ScreenRecordManager.Instance.isStartRecording){
            return;
        }
        if (BroadCastManager.Instance.CurrentState != BroadCastState.idleBroadCast)
        {
            gameObject.SetActive(true);

            if (obj == UIScreens.PreGameUI || obj == UIScreens.GameUI || obj == UIScreens.GameStarUI)
            {
                finlishBroadcast.gameObject.SetActive(false);
                pauseBroadcast.gameObject.SetActive(false);
                enableCamera.gameObject.SetActive(false);
                enableMicrophone.gameObject.SetActive(false);
                LiveBroadcast_Bg.enabled = false;
                LiveBroadcast_Default.gameObject.SetActive(false);
                LiveBroadcast_Open.gameObject.SetActive(false);
                gameobj_REC.gameObject.SetActive(true);

                if (BroadCastManager.Instance.CurrentState == BroadCastState.startBroadCast)
                {
                    REC_Pause.gameObject.SetActive(false);
                    REC_Play.gameObject.SetActive(true);
                }
                else
                {
                    REC_Pause.gameObject.SetActive(true);
                    REC_Play.gameObject.SetActive(false);
                }

                // Example: if the toolbar is expanded on the map and GameUI opens, openLive
                // becomes false, so returning to MapUI shows the Default image with the action
                // buttons hidden.
                openLive = false;
            }
            else if (obj == UIScreens.MapUI || obj == UIScreens.GameOverUI || obj == UIManager.Instance.PauseScreens())
            {
                finlishBroadcast.gameObject.SetActive(openLive);
                pauseBroadcast.gameObject.SetActive(openLive);
                enableCamera.gameObject.SetActive(openLive);
                enableMicrophone.gameObject.SetActive(openLive);
                LiveBroadcast_Bg.enabled = openLive;
                LiveBroadcast_Default.gameObject.SetActive(!openLive);
                LiveBroadcast_Open.gameObject.SetActive(openLive);
                gameobj_REC.gameObject.SetActive(true);

                if (BroadCastManager.Instance.CurrentState == BroadCastState.startBroadCast)
                {
                    REC_Pause.gameObject.SetActive(false);
                    REC_Play.gameObject.SetActive(true);
                }
                else
                {
                    REC_Pause.gameObject.SetActive(true);
                    REC_Play.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (obj == UIScreens.MapUI || obj == UIScreens.GameOverUI ||
                obj == UIManager.Instance.PauseScreens())
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The isopen value is applied and stored in openLive only when a broadcast is active. In the
    /// idle branch, the collapsed layout with REC hidden is forced whatever isopen says.
    /// </summary>
    private void settingBroadcastButton(bool isopen)
    {
        if(ScreenRecordManager.Instance.isStartRecording){
            return;
        }
        if (BroadCastManager.Instance.CurrentState != BroadCastState.idleBroadCast)
        {
            openLive = isopen;
            
            finlishBroadcast.gameObject.SetActive(isopen);
            pauseBroadcast.gameObject.SetActive(isopen);
            enableCamera.gameObject.SetActive(isopen);
            enableMicrophone.gameObject.SetActive(isopen);
            LiveBroadcast_Bg.enabled = isopen;
            LiveBroadcast_Default.gameObject.SetActive(!isopen);
            LiveBroadcast_Open.gameObject.SetActive(isopen);
            gameobj_REC.gameObject.SetActive(true);

            if (BroadCastManager.Instance.CurrentState == BroadCastState.startBroadCast)
            {
                REC_Pause.gameObject.SetActive(false);
                REC_Play.gameObject.SetActive(true);
            }
            else
            {
                REC_Pause.gameObject.SetActive(true);
                REC_Play.gameObject.SetActive(false);
            }
            
        }
        else
        {
            finlishBroadcast.gameObject.SetActive(false);
            pauseBroadcast.gameObject.SetActive(false);
            enableCamera.gameObject.SetActive(false);
            enableMicrophone.gameObject.SetActive(false);
            LiveBroadcast_Bg.enabled = false;
            LiveBroadcast_Default.gameObject.SetActive(true);
            LiveBroadcast_Open.gameObject.SetActive(false);
            gameobj_REC.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// One-shot handler after a pause, resume or finish request. It redraws the pause button and
    /// REC images for the running and paused states. On stop, it returns the manager to idle and
    /// resets the toolbar.
    /// </summary>
    private void CallBackButtonStateUI()
    {
        BroadCastManager.BroadCastStateEvent -= CallBackButtonStateUI;
        if (BroadCastManager.Instance.CurrentState == BroadCastState.startBroadCast)
        {
            Resumebroadcast_Image.gameObject.SetActive(false);
            PauseBroadcast_Image.gameObject.SetActive(true);
            REC_Pause.gameObject.SetActive(false);
            REC_Play.gameObject.SetActive(true);
        }
        else if (BroadCastManager.Instance.CurrentState == BroadCastState.puaseBroadCast)
        {
            Resumebroadcast_Image.gameObject.SetActive(true);
            PauseBroadcast_Image.gameObject.SetActive(false);
            REC_Pause.gameObject.SetActive(true);
            REC_Play.gameObject.SetActive(false);
        }
        else if (BroadCastManager.Instance.CurrentState == BroadCastState.stopBroadCast)
        {
            // The state must become idle before settingBroadcastButton runs so that its idle
            // branch hides REC and the action buttons.
            BroadCastManager.Instance.CurrentState = BroadCastState.idleBroadCast;
            // Restores the initial value, so the toolbar starts out expanded for the next
            // broadcast.
            openLive = true;
            settingBroadcastButton(false);
            
            enableMicrophone_open.gameObject.SetActive(false);
            enableMicrophone_close.gameObject.SetActive(true);
            enableCamera_open.gameObject.SetActive(false);
            enableCamera_close.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// The pause button first calls SkyNet.BroadcastState, then waits for the next
    /// BroadCastStateEvent. At that point updateBroadcastState chooses pause or resume from the
    /// current state.
    /// </summary>
    private void pauseBroadcast_OnClick(GameObject obj){
        Debug.LogError("pauseBroadcast_OnClick");
        SkyNet.BroadcastState();
        
        BroadCastManager.BroadCastStateEvent -= updateBroadcastState;
        BroadCastManager.BroadCastStateEvent += updateBroadcastState;
    }

    /// <summary>
    /// Chains the handlers: it removes itself and registers CallBackButtonStateUI before acting, so
    /// a state event raised by the pause or resume call reaches the redraw. Example: startBroadCast
    /// leads to PauseBroadcast, then the next event with puaseBroadCast shows the resume image and
    /// REC_Pause.
    /// </summary>
    private void updateBroadcastState()
    {
        BroadCastManager.BroadCastStateEvent -= updateBroadcastState;

        BroadCastManager.BroadCastStateEvent -= CallBackButtonStateUI;
        BroadCastManager.BroadCastStateEvent += CallBackButtonStateUI;

        if (BroadCastManager.Instance.CurrentState == BroadCastState.startBroadCast)
        {
            BroadCastManager.Instance.PauseBroadcast();
        }
        else
        {
            BroadCastManager.Instance.ResumeBroadcast();
        }
    }
    
    /// <summary>
    /// The stopBroadCast branch of CallBackButtonStateUI handles the resulting state event and
    /// resets the toolbar.
    /// </summary>
    private void finlishBroadcast_OnClick(GameObject obj){
        Debug.LogError("finlishBroadcast_OnClick");
        BroadCastManager.BroadCastStateEvent -= CallBackButtonStateUI;
        BroadCastManager.BroadCastStateEvent += CallBackButtonStateUI;
        BroadCastManager.Instance.FinishBroadcast();
    }

    /// <summary>
    /// Asks the SDK to resume directly and relies on CallBackButtonStateUI to redraw when the state
    /// event arrives.
    /// </summary>
    private void resumebroadcast_OnClick(GameObject obj){
        Debug.LogError("resumeBroadcast");
        BroadCastManager.BroadCastStateEvent -= CallBackButtonStateUI;
        BroadCastManager.BroadCastStateEvent += CallBackButtonStateUI;
        SkyNet.resumeBroadcast();
    }

    /// <summary>
    /// The handler is added before the SDK call. OnEnableCameraState removes it after the first
    /// result, so each click expects exactly one callback.
    /// </summary>
    private void enableCamera_OnClick(GameObject obj)
    {
        Debug.LogError("enableCamera_OnClick");
        SkyNetSDKController.OnEnableCameraStateEvent += OnEnableCameraState;
        SkyNet.enableCamera();
    }

    /// <summary>
    /// A true result shows the open image and records CameraState.open on BroadCastManager; false
    /// does the reverse.
    /// </summary>
    private void OnEnableCameraState(bool state)
    {
        SkyNetSDKController.OnEnableCameraStateEvent -= OnEnableCameraState;
        if (state)
        {
            enableCamera_open.gameObject.SetActive(true);
            enableCamera_close.gameObject.SetActive(false);
            BroadCastManager.Instance.CurrentCameraState = CameraState.open;
        }
        else
        {
            enableCamera_open.gameObject.SetActive(false);
            enableCamera_close.gameObject.SetActive(true);
            BroadCastManager.Instance.CurrentCameraState = CameraState.close;
        }
        teststate = !state;
    }

    /// <summary>
    /// Same one-shot pattern as the camera button, using the microphone event.
    /// </summary>
    private void enableMicrophone_OnClick(GameObject obj){
        Debug.LogError("enableMicrophone_OnClick");
        SkyNetSDKController.OnEnableMicrophoneStateEvent += OnEnableMicrophoneState;
        SkyNet.enableMicrophone();
    }

    /// <summary>
    /// A true result shows the open image and stores MicrophoneState.open on BroadCastManager;
    /// false stores close.
    /// </summary>
    private void OnEnableMicrophoneState(bool state)
    {
        SkyNetSDKController.OnEnableMicrophoneStateEvent -= OnEnableMicrophoneState;
        if (state)
        {
            enableMicrophone_open.gameObject.SetActive(true);
            enableMicrophone_close.gameObject.SetActive(false);
            BroadCastManager.Instance.CurrentMicrophoneState = MicrophoneState.open;
        }
        else
        {
            enableMicrophone_open.gameObject.SetActive(false);
            enableMicrophone_close.gameObject.SetActive(true);
            BroadCastManager.Instance.CurrentMicrophoneState = MicrophoneState.close;
        }
        teststate = !state;
    }
    private void Update()
    {
    }
}
