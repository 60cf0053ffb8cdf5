/*
 * Drives one challenge entry on the map. CreateChallenge attaches a Challenge, fills the avatar
 * and calls UpdateState. UpdateState hides every state control, writes the text for the current
 * state and enables the control that matches it. Start hooks the accept, reward and send-back
 * buttons and subscribes UpdateState to the challenge's state changes. Because Start uses
 * attachedChallenge, CreateChallenge must have run before Start does.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapChallengeRecordInfo : MonoBehaviour
{
    private const string BEAT_KEY = "mission.challenge.beatplayer";
    private const string DEFEAT_KEY = "mission.challenge.beat";
    private const string IN_PROGRESS_KEY = "mission.challenge.inprogress";

    /// <summary>
    /// Parallel to challengeStateControls: the state at index i selects the control at index i.
    /// </summary>
    [SerializeField]
    private List<Challenge.ChallengeState> challengeStates;
    [SerializeField]
    private List<GameObject> challengeStateControls;
    [SerializeField]
    private MeshRenderer userFace;
    [SerializeField]
    private GUILayoutCell userFaceCell;
    [SerializeField]
    private tk2dTextMesh textField;
    [SerializeField]
    private tk2dUIItem acceptButton;
    [SerializeField]
    private tk2dSprite rewardIcon;
    [SerializeField]
    private tk2dTextMesh rewardText;
    [SerializeField]
    private tk2dTextMesh expRewardText;
    [SerializeField]
    private tk2dUIItem rewardButton;
    [SerializeField]
    private tk2dUIItem throwChallengeButton;
    [SerializeField]
    private GUILayouter layouter;
    #region member data
    private GameObject currentControl;
    private Challenge attachedChallenge;
    private Rect entrySize;
    #endregion
    
    #region properties
    public GUILayouter Layouter
    {
        get { return layouter; }
    }

    public Rect EntrySize
    {
        get { return entrySize; }
    }
    #endregion

    #region unity lifecycle
    void Start()
    {
        acceptButton.OnClick += ShowChallengeLobby;
        rewardButton.OnClick += PickReward;
        throwChallengeButton.OnClick += SendChallenge;
        // Keeps the entry in step with later state changes; this needs attachedChallenge to be set
        // already by CreateChallenge.
        attachedChallenge.OnChallengeStateChanged += UpdateState;
    }
    #endregion

    #region public
    public void SetEntrySize(Rect r)
    {
        this.entrySize = r;
    }
    public void CreateChallenge(Challenge challenge)
    {
        attachedChallenge = challenge;
        UpdateState();
    
        // The avatar quad is scaled to the layout cell's size and flattened on z.
        userFace.transform.localScale = new Vector3(userFaceCell.SizeValue, userFaceCell.SizeValue, 0.0f);
        // Renderer.material gives this renderer its own material instance, so swapping the texture
        // leaves other renderers unchanged.
        Material mat = userFace.material;
        // The default avatar shows until the challenge's texture callback replaces it through the
        // captured material.
        mat.mainTexture = User.DefaultUserAvatar;
        challenge.UserTexture(delegate(Texture texture)
                              {
                                mat.mainTexture = texture;
                              });
    }
    #endregion

    #region helpers
    private void ShowChallengeLobby()
    {
        GameLayerController.Instance.Reset();
    }

    private void CloseAfterAccept(GUIControl control)
    {
        // Makes this entry's challenge the active one before moving to the lobby.
        ChallengeManager.Instance.SetActiveChallenge(attachedChallenge);
        Debug.Log("GUIMapLevelsControllerNew.Instance.MoveBuddyToLobby();");
        GUIMapLevelsControllerNew.Instance.MoveBuddyToLobby();
    }

    private void UpdateState()
    {
        // Every state control is hidden first, so only the one picked below ends up active.
        foreach(GameObject obj in challengeStateControls)
        {
            obj.SetActive(false);
        }

        switch(attachedChallenge.state)
        {
            case Challenge.ChallengeState.CanBeAccepted:
                UpdateChallengeDescription();
                break;
            case Challenge.ChallengeState.CanPickReward:
                UpdateBeatenDescription();
                break;
            case Challenge.ChallengeState.CanThrowChallenge:
                UpdateBeatenDescription();
                break;
            // Only a grey in-progress label is written; the other states build their text in the
            // helpers.
            case Challenge.ChallengeState.InProgress:
                textField.text = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(IN_PROGRESS_KEY);
                break;
        }

        // The reward amount is written whatever the state is.
        rewardText.text = attachedChallenge.Reward.ToString();

        currentControl = GetControlByState((attachedChallenge.State));
        currentControl.SetActive(true);
    }

    private void UpdateChallengeDescription()
    {
        // Grey-tinted localized mission description, with %tag_target% replaced by the first
        // target value and then the defeat text and challenger name appended.
        string desc = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(attachedChallenge.AttachedMission.Description);
        desc = desc.Replace("%tag_target%", StringExtension.FloatToString(attachedChallenge.AttachedMission.TargetValues[0]));
        desc = desc + " <color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(DEFEAT_KEY) + " " + attachedChallenge.fromName;

        textField.text = desc;
    }

    private void UpdateBeatenDescription()
    {
        string desc = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(BEAT_KEY);
        // The challenger name is shown in green, and the colour switches back to grey for the rest
        // of the line.
        desc = desc.Replace("%tag_user%", "<color=\"#64B804FF\">" + attachedChallenge.fromName + "<color=\"#666666FF\">");

        textField.text = desc;
    }

    private void PickReward()
    {
        attachedChallenge.PickReward();
    }

    private void SendChallenge()
    {
        attachedChallenge.SendBackChallenge();
    }


    /// <summary>
    /// Linear search of the parallel lists; a state with no entry falls back to the first control.
    /// </summary>
    private GameObject GetControlByState(Challenge.ChallengeState state)
    {
        for (int i = 0; i < challengeStates.Count; i++)
        {
            if(challengeStates[i] == state)
            {
                return challengeStateControls[i];
            }
        }

        return challengeStateControls[0];
    }
    #endregion
}
