/*
 * Popup that shows a hero model while open and offers invite and close buttons. Open has
 * HeroModelManager display a fixed outfit, gun and pack model. The CloseAndNoOpenPreWind override
 * hides that model before the base close. Either invite button closes the popup first, then picks
 * an invite channel from network state and GameVersionController. PlayEffect runs a repeating
 * effect cycle through Scheduler callbacks tied to this object, and OnCloseWindow cancels them.
 */
using System.Collections.Generic;
using UnityEngine;
public class HeroModelTestPopup : BaseUI
{
	[SerializeField]
	GameObject CloseButton;
	// 邀请的按钮
	[SerializeField]
	GameObject EnInviteButton;
	public readonly int StartScaleHash = Animator.StringToHash("StartScale");
	public readonly int StartFastScaleHash = Animator.StringToHash("StartFastScale");
	[SerializeField]
	GameObject ChInviteButton;
	// 隐藏的物体
	[SerializeField]
	GameObject HideOBJ;
	[SerializeField]
	UnityEngine.UI.Text txtChangeColor;

	[SerializeField]
	GameObject CurrentCameraPrefab;

	[SerializeField]
	GameObject HeroModel;
	[SerializeField]
	GameObject HeroAnimation;
	GameObject RewardCameraObject;
	private bool isStartCameraEnabled;

	private BuddyRig currentRig;
	public readonly int StartScaleNodeUnlockHash = Animator.StringToHash("StartScaleNodeUnlock");

	private void Start()
	{
		// Both language variants of the invite button share one handler.
		UIEventListener.Get(ChInviteButton).onClick = OnInviteButtonClicked;
		UIEventListener.Get(EnInviteButton).onClick = OnInviteButtonClicked;

		UIEventListener.Get(CloseButton).onClick = OnCloseWindow;
	}

	public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);

		HeroModelManager.Instance.ShowHeroModel(OutfitID.BuddyGun, GunID.BuddyGun, HeroModelType.Pack);
	}

	private void PlayEffect()
	{
		currentRig.SetIdleFXState(false);
		(currentRig as RamboRig).SwitchShellsEffect(false);
		(currentRig as RamboRig).HideMinigunSmoke();
		// One full cycle lasts 7.8 seconds. Effects go off at once, and shells, audio and idle
		// effects come on at 1.4 s. Everything goes off with minigun smoke at 5 s, and the cycle
		// restarts 2.8 s later. currentRig must be a RamboRig, or the casts give null.
		Scheduler.Instance.CallMethodWithDelay(this, () =>
		{
			(currentRig as RamboRig).SwitchShellsEffect(true);
			MusicManager.Instance.PlayAudioWithKey("Rambo_1");
			currentRig.SetIdleFXState(true);
		}, 1.4f);
		Scheduler.Instance.CallMethodWithDelay(this, () =>
		{
			currentRig.SetIdleFXState(false);
			(currentRig as RamboRig).SwitchShellsEffect(false);
			(currentRig as RamboRig).ShowMinigunSmoke();
			MusicManager.Instance.StopAudioWithKey("Rambo_1");
			Scheduler.Instance.CallMethodWithDelay(this, () =>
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
		OnCloseWindow(null);
		Debug.LogError("----------------OnCloseWindow----------------");

		// With no network, only a dialog opens, and nothing is logged or sent.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			UIManager.Instance.OpenDialog("gui.DialogPopup.content", "gui.DialogPopup.title", "gui.button.ok", null, DialogMood.Common, DialogType.other);
			return;
		}

		// A false result takes the Facebook invite path; true takes the WeChat path.
		if (!LLParseManagerOURS.Instance.GameVersionController())
		{
			DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, "Click Facebook Invit");

			FacebookManager.AppInivte();

		}
		else
		{
			DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, "Click Wechat Invit");
			if (SkyNet.isInstalledWeChat())
			{

				SkyNet.OnWeChatInvite();
			}
			else
			{

				// Without WeChat installed, the install dialog opens with the events registered
				// for this popup's ID.
				List<System.Action<BaseUI>> tempEvent = UIRelationshipMaintenance.GetEventByUI(ID, true);
				UIManager.Instance.OpenDialog("gui.ShareApp.install", "gui.DialogPopup.title", "gui.button.ok", null, DialogMood.Common, DialogType.other, tempEvent);
			}
		}
	}
	private void OnCloseWindow(GameObject obj)
	{
		// Cancelling scheduled calls first stops pending PlayEffect callbacks from firing after
		// the popup closes.
		Scheduler.Instance.UnscheduleAllMethodForTarget(this);
		CloseAndNoOpenPreWind();


	}
	public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{

		// The model is hidden before the base close runs, on every close that goes through this
		// override.
		HeroModelManager.Instance.HideHeroModel();
		base.CloseAndNoOpenPreWind();
	}
}
