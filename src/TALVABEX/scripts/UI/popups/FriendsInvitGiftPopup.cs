/*
 * Invite-reward popup that shows a 3D hero with the Rambo gun through a camera created for the
 * popup. It offers a Facebook or WeChat invite depending on GameVersionController. Open saves
 * whether the third-person camera was enabled, turns it on, builds the reward camera and hero, and
 * starts a looping firing effect. Closing restores the camera flag and destroys the reward camera
 * along with the hero under it. The effect loop runs on the Scheduler, and OnCloseWindow cancels
 * it by unscheduling every method for this target. A scene object named HeroModel has its first
 * child hidden while the popup is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendsInvitGiftPopup : BaseUI
{
	[SerializeField]
	private GameObject CloseButton;

	[SerializeField]
	private GameObject EnInviteButton, ChInviteButton;

	[SerializeField]
	private GameObject HideOBJ;
	[SerializeField]
	private Text txtChangeColor;

    [SerializeField]
    private GameObject CurrentCameraPrefab;
    [SerializeField]
    private GameObject HeroModel;
    [SerializeField]
    private GameObject HeroAnimation;

    /// <summary>
    /// Created on every Open and destroyed in CloseAndNoOpenPreWind; the hero is one of its
    /// descendants.
    /// </summary>
    private GameObject RewardCameraObject;

    /// <summary>
    /// The third-person camera's enabled state from before Open forces it on; it is written back on
    /// close.
    /// </summary>
    private bool isStartCameraEnabled;

    public readonly int StartScaleHash = Animator.StringToHash("StartScale");
    public readonly int StartFastScaleHash = Animator.StringToHash("StartFastScale");
    public readonly int StartScaleNodeUnlockHash = Animator.StringToHash("StartScaleNodeUnlock");

    /// <summary>
    /// Rig of the hero created in Open. PlayEffect and OnCloseWindow cast it with as RamboRig, so
    /// the HeroModel prefab must carry a RamboRig, or those calls hit a null reference.
    /// </summary>
    private BuddyRig currentRig;

	void Start()
	{
        UIEventListener.Get(ChInviteButton).onClick = OnInviteButtonClicked;
        UIEventListener.Get(EnInviteButton).onClick = OnInviteButtonClicked;
        UIEventListener.Get(CloseButton).onClick = OnCloseWindow;
	}

    public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);
        isStartCameraEnabled = SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera().enabled;
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera().enabled = true;
		ChInviteButton.SetActive (LLParseManagerOURS.Instance.GameVersionController ());
		EnInviteButton.SetActive (!LLParseManagerOURS.Instance.GameVersionController ());
		// The reward marker shows only while the Rambo gun is not bought, and the text color
		// follows it.
		HideOBJ.SetActive (!SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID (GunID.Rambo).IsBought);
		// activeInHierarchy also needs every parent to be active. If a parent is inactive, the
		// second color is used even though HideOBJ was just activated.
		txtChangeColor.color = HideOBJ.activeInHierarchy ? new Color (1, 0.475f, 0.074f, 1)
			: new Color (0.196f, 0.196f, 0.196f, 1);

        RewardCameraObject = Instantiate<GameObject>(CurrentCameraPrefab);

        Camera rewardCamera = RewardCameraObject.GetComponentInChildren<Camera>();
        rewardCamera.fieldOfView = 50f;

        GameObject heroModel = Instantiate<GameObject>(HeroModel);
        heroModel.transform.parent = rewardCamera.gameObject.transform;
        // Position and rotation are local to the reward camera, so the hero keeps its place
        // relative to that camera.
        heroModel.transform.localPosition = new Vector3(-1.44f, -1.130542f, -1.709686f);
        heroModel.transform.localRotation = Quaternion.Euler(new Vector3(0f, 103.1f, 0f));

        Utils.SetLayer(heroModel, rewardCamera.gameObject.gameObject);

        currentRig = heroModel.GetComponent<BuddyRig>();

        PlayEffect();

		ShowHeroModel(false);
	}

    private void PlayEffect()
    {
        // One cycle runs like this. At 0 s the effects turn off. At 1.4 s the shells, the Rambo_1
        // sound and the idle effects turn on. At 5 s they all turn off, smoke shows and the sound
        // stops. The next cycle starts 2.8 s later, so a cycle lasts 7.8 s.
        currentRig.SetIdleFXState(false);
        (currentRig as RamboRig).SwitchShellsEffect(false);
        (currentRig as RamboRig).HideMinigunSmoke();

        // Scheduling with this as the target lets UnscheduleAllMethodForTarget in OnCloseWindow
        // cancel both pending steps and the restart.
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
        {
            (currentRig as RamboRig).SwitchShellsEffect(true);

            SingletonMonoBehaviour<MusicManager>.Instance.PlayAudioWithKey("Rambo_1");

            currentRig.SetIdleFXState(true);
        }, 1.4f);

        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
        {
            currentRig.SetIdleFXState(false);
            (currentRig as RamboRig).SwitchShellsEffect(false);
            (currentRig as RamboRig).ShowMinigunSmoke();

            SingletonMonoBehaviour<MusicManager>.Instance.StopAudioWithKey("Rambo_1");

            SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
            {
                PlayEffect();
            }, 2.8f);
        }, 5f);
    }
    public override void UpdateUI()
	{

	}

    private void OnInviteButtonClicked(GameObject obj)
    {
        // The popup closes before the connection check, so an offline tap still closes it and then
        // shows the offline dialog.
        OnCloseWindow(null);
		Debug.LogError ("----------------OnCloseWindow----------------");
		if(Application.internetReachability == NetworkReachability.NotReachable){
			UIManager.Instance.OpenDialog(
				"gui.DialogPopup.content", "gui.DialogPopup.title", "gui.button.ok", null, DialogMood.Common, DialogType.other, null
			);
			return;									
		}
		// Non-WeChat versions use the Facebook app invite. WeChat versions use the SkyNet invite
		// when WeChat is installed, and otherwise show an install dialog with the events
		// UIRelationshipMaintenance returns for this popup's ID.
		if (!LLParseManagerOURS.Instance.GameVersionController ()) {
			DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, "Click Facebook Invit");
			FacebookManager.AppInivte (); //邀请好友
		} else {
			DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, "Click Wechat Invit");
			if (SkyNet.isInstalledWeChat ()) {
				SkyNet.OnWeChatInvite ();
			} else {
				var events = UIRelationshipMaintenance.GetEventByUI (this.ID, true);
				UIManager.Instance.OpenDialog (
					"gui.ShareApp.install", "gui.DialogPopup.title", "gui.button.ok", null, DialogMood.Common, DialogType.other, events
				);
			}
		}
    }

    private void OnCloseWindow(GameObject obj)
    {
        // Cancels the pending effect steps, which use currentRig, before the close destroys the
        // camera that holds the rig.
        SingletonMonoBehaviour<Scheduler>.Instance.UnscheduleAllMethodForTarget(this);

        currentRig.SetIdleFXState(false);
        (currentRig as RamboRig).SwitchShellsEffect(false);

        CloseAndNoOpenPreWind(true);
		ShowHeroModel (true);
    }

    public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{
        // Restores the enabled flag saved in Open before the base close runs.
        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera().enabled = isStartCameraEnabled;

		base.CloseAndNoOpenPreWind(isSetCurrent);
        // Destroying the camera root also removes the hero parented under it; Open builds a new
        // pair next time.
        Destroy(RewardCameraObject);
	}
	private void ShowHeroModel(bool isShow){
		// GameObject.Find only returns active objects by name, so nothing happens when no active
		// HeroModel exists. When one is found, its first child is toggled, and that child must
		// exist.
		GameObject heroModel = GameObject.Find ("HeroModel");
		if (heroModel == null){
			return;
		}
		heroModel.transform.GetChild (0).gameObject.SetActive (isShow);
	}
}
