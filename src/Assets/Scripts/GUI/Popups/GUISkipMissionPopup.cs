/*
 * Popup that offers to skip the current mission for a price. Show fills in the mission's progress,
 * icon, skip price and localised description from MissionManager before the base show runs. The
 * skip button asks MissionManager to buy the current mission, and the popup closes only if that
 * purchase succeeds.
 */
using UnityEngine;

public class GUISkipMissionPopup : GUIPopup
{
    [SerializeField]
    tk2dUIItem skipButton;
    [SerializeField]
    tk2dSprite missionIcon;
    [SerializeField]
    tk2dTextMesh missionDescription;
    [SerializeField]
    SaveMeProgressBar progress;
    [SerializeField]
    GUIPriceWithIcon price;
    /// <summary>
    /// The handler is added here and removed in OnDisable, so repeated enable and disable cycles
    /// never attach it more than once.
    /// </summary>
    protected override void OnEnable ()
    {
        base.OnEnable ();
        skipButton.OnClick += SkipButtonClicked;
    }

    protected override void OnDisable ()
    {
        base.OnDisable ();
        skipButton.OnClick -= SkipButtonClicked;
    }

    public override void Show (System.Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        // Content is filled before base.Show so the popup already shows the current mission when
        // it appears.
        SetUpMissionContent ();
        base.Show (onFinished, immediately, delay, callInvokes);
    }

    void SkipButtonClicked ()
    {
        // If TryToBuyMission returns false, the popup stays open.
        if (SingletonMonoBehaviour<MissionManager>.Instance.TryToBuyMission (SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission))
            Hide ();
    }
    void SetUpMissionContent ()
    {
        Mission targetMission = SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission;
        // The casts truncate, so a current value of 7.9 shows as 7.
        progress.SetProgress ((int)targetMission.CurrentValue, (int)targetMission.TargetMaxValue, false);
        missionIcon.SetSprite (targetMission.MissionIconName);
        price.SetPrice (SingletonMonoBehaviour<MissionManager>.Instance.MissionSkipPrice.ToString(), false);
        UpdateMissionDescription (SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission);
    }
    void UpdateMissionDescription (Mission mission)
    {
        string descriptionString = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey (mission.Description);
        // Only the first target value replaces the placeholder. Text after it keeps the green
        // colour tag, because no grey tag follows.
        descriptionString = descriptionString.Replace ("%tag_target%", "<color=\"#64B804FF\">" + mission.TargetValues [0]);
        missionDescription.text = descriptionString;
    }
}
