using System.Collections.Generic;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Node reward popup. In charge of rewarding the player with coints or gems from collecting the slots in the map.
/// </summary>
public class NodeRewardPopup : BaseUI
{
	/// <summary>
	/// The title localisation key.
	/// </summary>
	private const string TITLE_LOCALISATION_KEY = "gui.popup.nodereward";

	/// <summary>
	/// The additional x size of the text bounds.
	/// </summary>
	private const float TEXT_BOUNDS_ADDITIONAL_X_SIZE = 100f;

	/// <summary>
	/// The get reward button.
	/// </summary>
	[SerializeField]
	private GameObject getRewardButton;

	/// <summary>
	/// The pop up title.
	/// </summary>
	[SerializeField]
	private Text popUpTitle;

    /// <summary>
    /// The reward value.
    /// </summary>
    [SerializeField]
    private PriceWithIcon rewardValue;

	/// <summary>
	/// The background sprite to flip for gems and coins.
	/// </summary>
	[SerializeField]
	private Image rewardValueBack;

	[SerializeField]
	private GameObject cameraPrefab;
	
	private List<GameObject> currentCamera;
	
	public int CurrentNode
	{
		get;
		set;
	}

	private NodeReward CurrentReward
	{
		get;
		set;
	}
	
	public NodeReward CustomReward
	{
		get;
		set;
	}

	public string CustomTitle 
	{ 
		get; 
		set; 
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		UIEventListener.Get(this.getRewardButton).onClick += this.OnGetRewardButton;
	}

	/// <summary>
	/// Raises the get reward button event.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnGetRewardButton(GameObject obj)
	{
		this.CloseAndNoOpenPreWind();
	}

	/// <summary>
	/// Open the specified isClosePreScreen.
	/// </summary>
	/// <param name="isClosePreScreen">If set to <c>true</c> is close pre screen.</param>
	public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);

		// Profile.CurrentNode is one past the node being rewarded, clamped at 0. For example,
		// CurrentNode 5 gives entry 4 and the title shows 5; CurrentNode 0 gives entry 0.
		this.CurrentNode = Mathf.Max(0, Profile.Instance.CurrentNode - 1);

		if (currentCamera == null)
		{
			currentCamera = new List<GameObject>();
		}

		// Each Open adds a camera clone, and each close removes only the oldest one.
		GameObject cameraClone = GameObject.Instantiate(cameraPrefab) as GameObject;
		Camera mainCamera = cameraClone.GetComponentInChildren<Camera>();
		currentCamera.Add(cameraClone);

		// A custom reward takes precedence over the map level's reward. It is cleared on close, so
		// the next Open falls back to the map.
		if (this.CustomReward != null)
		{
			this.CurrentReward = this.CustomReward;
		}
		else
		{
			this.CurrentReward = GUIMapLevelsControllerNew.Instance.LevelEntries [this.CurrentNode].NodeReward;
		}

		GameObject rewardObject = GameObject.Instantiate(this.CurrentReward.NodeRewardPopupObject) as GameObject;
		Transform rewardObjectTransform = rewardObject.transform;
		rewardObjectTransform.parent = mainCamera.transform;
		// Placed 0.5 units higher on y than the reward's own popup position.
		rewardObjectTransform.localPosition = this.CurrentReward.PopupPosition + new Vector3(0.0f, 0.5f, 0.0f);
		rewardObjectTransform.localRotation = this.CurrentReward.PopupRotation;
		// Field of view is three times the reward's value; for example, a CameraFov of 20 gives
		// 60.
		mainCamera.fieldOfView = this.CurrentReward.CameraFov * 3;

		// Coins and gems show their currency icon; any other reward type hides the icon.
		if (this.CurrentReward is CoinsReward)
		{
			this.SetUpText(this.CurrentReward.RewardDescription, "coins_store", false);
		}
		else if (this.CurrentReward is GemsReward)
		{
			this.SetUpText(this.CurrentReward.RewardDescription, "gems_store", false);
		}
		else
		{
			this.SetUpText(this.CurrentReward.RewardDescription, string.Empty, true);
		}

		if (this.CustomTitle != null)
		{
			this.popUpTitle.text = this.CustomTitle;
		}
		else
		{
			// The placeholder becomes the 1-based node number.
			this.popUpTitle.text = LocalisationManager.Instance.GetTextByKey(NodeRewardPopup.TITLE_LOCALISATION_KEY).Replace("%tag_target%", (this.CurrentNode + 1).ToString());
		}
	}

	/// <summary>
	/// Closes the window.
	/// </summary>
	/// <param name="isSetCurrent">Is set current.</param>
	public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{
		// The reward is granted here, so closing is what collects it. The get-reward button only
		// closes.
		if (this.CustomReward != null)
		{
			this.CustomReward.CollectReward();
		}
		else
		{
			GUIMapLevelsControllerNew.Instance.CollectReward(this.CurrentNode, this.CurrentReward);
			GUIMapLevelsControllerNew.Instance.IsTimeToCollectReward = false;
		}

		if (this.currentCamera != null)
		{
			RemoveCameraItem();			
		}

		this.CustomReward = null;
		base.CloseAndNoOpenPreWind(isSetCurrent);
	}

    /// <summary>
    /// Remove camera and all other gameObjects from scene.
    /// </summary>
    private void RemoveCameraItem()
    {
        if (currentCamera.Count > 0)
        {
            GameObject cameraItem = currentCamera[0];
            cameraItem.SetActive(false);
            // Deactivated first, then destroyed in the same frame.
            GameObject.DestroyImmediate(cameraItem);
            currentCamera.RemoveAt(0);
        }
    }

    /// <summary>
    /// Sets up the text.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="iconName">Icon name.</param>
	/// <param name="isIconHidden">If set to <c>true</c> is hiding the icon.</param>
	private void SetUpText(string message, string iconName, bool isIconHidden)
    {
        this.rewardValue.IsIconHidden = isIconHidden;

        if (!isIconHidden)
        {
            this.rewardValue.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, iconName);            
        }

        this.rewardValue.SetPrice(message, false);        

        Vector3 size = this.rewardValue.PriceLabel.rectTransform.sizeDelta;
        size.x = this.rewardValue.ControlSize;
    }

	/// <summary>
	/// Updates the UI.
	/// </summary>
	public override void UpdateUI()
	{ }
}
