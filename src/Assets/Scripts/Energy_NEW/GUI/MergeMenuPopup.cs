/*
 * Lets the player choose between two sets of progress when merging accounts. ProgressUserInfo
 * pairs a Parse user with its saved prefs, and ProgressInfoNode fills energy, coins, gems and
 * level labels from such prefs or from the live game managers. The left side always comes from
 * saved prefs; the right comes from saved prefs or, when RightUserInfo is null, from the current
 * device. The Facebook button keeps the left progress. Closing keeps the right one, or just saves
 * current statistics when there is no right user. Either way the unchosen user is removed before
 * prefs are loaded.
 */
using System;
using UnityEngine;

public class ProgressUserInfo
{
	public LLParseUser user;
	public LLParseUserPrefs userPrefs;
	
	public ProgressUserInfo(LLParseUser progressUser, LLParseUserPrefs progressUserPrefs)
	{
		user = progressUser;
		userPrefs = progressUserPrefs;
	}
}

[Serializable]
public class ProgressInfoNode
{
	private const string PHONE_INFO_BUTTON_ICON = "icon_progress_phone";
	private const string CLOUD_INFO_BUTTON_ICON = "icon_settings_restore";

	public tk2dTextMesh energyLabel;
	public tk2dTextMesh coinsLabel;
	public tk2dTextMesh gemsLabel;
	public tk2dTextMesh levelLabel;
	public tk2dSprite buttonIcon;
	
	public void UpdateForPrefs(LLParseUserPrefs prefs)
	{
		// Energy is shown as the floored current value over the full amount computed from the
		// saved boosters; 4.7 with a full amount of 5 reads "4/5".
		energyLabel.text = Mathf.FloorToInt(prefs.Energy) + "/" + BoosterManager.GetFullEnergyAmountFromDictionary(prefs.Boosters);
		coinsLabel.text = prefs.Coins.ToString();
		gemsLabel.text = prefs.Gems.ToString();
		levelLabel.text = prefs.MaxNode.ToString();
		
		// The cloud icon marks values read from saved prefs, while SetCurrentState uses the phone
		// icon for live values.
		buttonIcon.SetSprite(CLOUD_INFO_BUTTON_ICON);
	}
	
	public void SetCurrentState()
	{
		energyLabel.text = Mathf.FloorToInt(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount) + "/" + Mathf.FloorToInt(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyFullAmount);
		coinsLabel.text = Profile.Instance.Coins.ToString();
		gemsLabel.text = Profile.Instance.Gems.ToString();
		levelLabel.text = Profile.Instance.AvailableNode.ToString();
		
		buttonIcon.SetSprite(PHONE_INFO_BUTTON_ICON);
	}
}

public class GUIMergeProgressPopup : GUIPopup
{
	[SerializeField]
	private ProgressInfoNode leftInfo;
	
	[SerializeField]
	private ProgressInfoNode rightInfo;
	
	[SerializeField]
	private tk2dUIItem facebookButton;

	[SerializeField]
	private GUILayoutCell leftEnergyCell;

	[SerializeField]
	private GUILayoutCell rightEnergyCell;

	private ProgressUserInfo leftUserInfo;
	private ProgressUserInfo rightUserInfo;
	
	public ProgressUserInfo LeftUserInfo
	{
		get { return leftUserInfo; }
		set { leftUserInfo = value; }
	}
	public ProgressUserInfo RightUserInfo
	{
		get { return rightUserInfo; }
		set { rightUserInfo = value; }
	}

	protected override void OnEnable()
	{
		facebookButton.OnClick += FacebookButtonClicked;
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		facebookButton.OnClick -= FacebookButtonClicked;
		base.OnDisable();
	}

	protected override void PreShowActions()
	{
		// Both energy cells follow the left prefs only: a negative saved energy hides the energy
		// row on both sides. leftUserInfo must be set before showing.
		bool energyInitiedInPlayerPrefs = leftUserInfo.userPrefs.Energy >= 0;
		leftEnergyCell.gameObject.SetActive(energyInitiedInPlayerPrefs);
		rightEnergyCell.gameObject.SetActive(energyInitiedInPlayerPrefs);
		
		leftInfo.UpdateForPrefs(leftUserInfo.userPrefs);
		if (rightUserInfo != null)
		{
			rightInfo.UpdateForPrefs(rightUserInfo.userPrefs);
		}
		else
		{
			rightInfo.SetCurrentState();
		}

		// The base pre-show runs only after all labels are filled.
		base.PreShowActions();
	}
	
	public static event Action OnFacebookMergeComplete;

	protected override void CloseButtonClicked ()
	{
		// With a second user, closing keeps the right user's progress and removes the left one;
		// without one, the current statistics are saved instead.
		if (rightUserInfo != null)
		{
			SelectPrefsInfo(rightUserInfo, leftUserInfo);
		}
		else
		{
			ParseStatistics.SaveAsync(false, true);
		}
		
		base.CloseButtonClicked ();
	}

	private void FacebookButtonClicked()
	{
		// Keeps the left progress. When RightUserInfo is null nothing is removed, and the left
		// prefs are loaded directly.
		SelectPrefsInfo(leftUserInfo, rightUserInfo);
		base.CloseButtonClicked();
	}
	
	private void SelectPrefsInfo(ProgressUserInfo selecteInfo, ProgressUserInfo deleteInfo)
	{
		if (deleteInfo != null)
		{
			// The removal is asynchronous. Once it finishes, prefs are reloaded from the manager's
			// current user for this device rather than taken from selecteInfo.
			SingletonMonoBehaviour<LLParseManager>.Instance.RemoveParseUser(deleteInfo.user, selecteInfo.user, () => { LoadedPrefsInfo(SingletonMonoBehaviour<LLParseManager>.Instance.CurrentUser.UserPrefsForCurrentDevice()); });
		}
		else
		{
			LoadedPrefsInfo(selecteInfo.userPrefs);
		}
	}
	
	private void LoadedPrefsInfo(LLParseUserPrefs info)
	{
		ParseStatistics.Loaded(info);
		// Setup is finished only while first launch is not fully complete. In that case the flag
		// is set, the actor reset, missions set up, the menu entered and OnFacebookMergeComplete
		// raised. Otherwise only the statistics are loaded.
		if (Profile.Instance.FirstLaunchState < FirstLaunchStates.FullyComplete)
		{
			Profile.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
			SingletonMonoBehaviour<Actor>.Instance.ResetToStart(true);
			SingletonMonoBehaviour<MissionManager>.Instance.SetupMissionSet();
			GameStateMachine.Instance.Menu();
			
			if (GUIMergeProgressPopup.OnFacebookMergeComplete != null)
			{
				GUIMergeProgressPopup.OnFacebookMergeComplete();
			}
		}
	}
}
