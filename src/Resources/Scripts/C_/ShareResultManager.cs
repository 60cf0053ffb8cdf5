/*
 * Shares the current result scene on Facebook. The result-scene change event keeps
 * currentResultSceneInfo pointing at the configured entry for the new scene type. ShareResult
 * turns that entry's type into a localised message, logs in first when needed and then posts
 * through FacebookManager. Each run start releases any picture resource recorded in
 * currentLoadedPictureName.
 */
using Facebook;
using Facebook.Unity;
using UnityEngine;
using System;
using ResultScenes;
using TinyTeam.UI;

/// <summary>
/// Shares resutls for Facebook.
/// </summary>
public class ShareResultManager : SingletonMonoBehaviour<ShareResultManager>
{
	#region Nested Classes

	/// <summary>
	/// Pairs a result scene type with the picture id used for sharing.
	/// </summary>
	[Serializable]
    public class ResultSceneShareInfo
    {
		[SerializeField]
		public ResultSceneType resultSceneType;

		[SerializeField]
		public string pictureId;

        public ResultSceneType ResultSceneType
        {
            get
            {
                return resultSceneType;
            }
        }

        public string PictureId
        {
            get
            {
                return pictureId;
            }
        }
    }

	#endregion


	#region Constants

	const string PICTURES_FOLDER_PATH = "ResultScenes/";

	#endregion


	#region Fields
	
	/// <summary>
	/// Lookup table scanned in order by GetCurrentResultSceneInfo; the first entry with a matching
	/// type wins.
	/// </summary>
	[SerializeField]
	public ResultSceneShareInfo[] scenesInfo;
	
	string currentLoadedPictureName;

	string messageToShare;
    
	/// <summary>
	/// Gets or sets the info about current result scene.
	/// </summary>
	/// <value>The info about current result scene.</value>
	public ResultSceneShareInfo currentResultSceneInfo;

    /// <summary>
    /// True from ShareResult until PlayerShare has posted.
    /// </summary>
    public bool IsShareMessage = false;

	public string shareLink = "https://share.example/community/";

    string PictureUrl = "http://203.0.113.10:18086";

    string basePicUrl = "http://pictures.example/pic/";

    #endregion


    #region Unity callbacks
    
    void OnEnable()
	{
        BuddyGameOverRenderControl.OnResultSceneChanged += BuddyGameOverRenderControl_OnResultSceneChanged;
        Actor.InitRunEvent += Actor_InitRunEvent;
    }

    void OnDisable()
    {
        BuddyGameOverRenderControl.OnResultSceneChanged -= BuddyGameOverRenderControl_OnResultSceneChanged;
        Actor.InitRunEvent -= Actor_InitRunEvent;
    }

    #endregion


    #region Public methods

    /// <summary>
    /// Share current result.
    /// </summary>
    public void ShareResult()
	{
		// Needs a prior OnResultSceneChanged that found a matching entry; otherwise only a warning
		// is logged.
		if (currentResultSceneInfo != null)
		{
			messageToShare = LocalisationManager.Instance.GetResultScreenShareMessage(currentResultSceneInfo.ResultSceneType.ToString());

            IsShareMessage = true;
            // The login-success handler is attached before logging in so PlayerShare runs once
            // login completes; when the user is already logged in, PlayerShare is called directly
            // and detaches it.
            FacebookManager.OnLoginSuccessEvent += PlayerShare;
            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                FacebookManager.Login(false);
            }
            else
            {
                PlayerShare();
            }
		}
		else
		{
			Debug.LogWarning("Result scene share info for current result scene not found.");
		}
	}


    void PlayerShare()
    {
        // Detaching first keeps later logins from posting again.
        FacebookManager.OnLoginSuccessEvent -= PlayerShare;
        string picUrl = string.Format("{0}{1}{2}.png", basePicUrl, PICTURES_FOLDER_PATH, currentResultSceneInfo.PictureId);
        picUrl = OnLineSetting.instance.FacebookSharePicUrl;
        Debug.LogError("picUrl:"+ picUrl);
        // The post uses shareLink, a fixed title, the localised message and the picture URL from
        // OnLineSetting, and IsShareMessage is cleared afterwards.
        FacebookManager.ShareContentToFacebook(shareLink, "Buddyman Run", messageToShare, picUrl);
        IsShareMessage = false;
    }
    
    void OnShareResult(bool success)
	{
		if (success)
		{
			Debug.Log("user share success");
		}
		else
		{
			Debug.Log("user share failed");
		}
	}

	#endregion


	#region Utils

	/// <summary>
	/// Gets info about the result scene by result scene type.
	/// </summary>
	/// <returns>The current result scene info.</returns>
	/// <param name="resultSceneType">Result scene type.</param>
	public ResultSceneShareInfo GetCurrentResultSceneInfo(ResultSceneType resultSceneType)
	{
		foreach (var info in scenesInfo)
		{
			if (info.ResultSceneType == resultSceneType)
			{
				return info;
			}
		}

		// Null when no entry matches, which ShareResult treats as nothing to share.
		return null;
	}
	
	#endregion


	#region Events
	
    void BuddyGameOverRenderControl_OnResultSceneChanged(ResultSceneType newResultSceneType)
	{
		currentResultSceneInfo = GetCurrentResultSceneInfo(newResultSceneType);
	}
	
	void Actor_InitRunEvent ()
	{
		// Unloads the recorded picture only when a name is present, then clears the name so it is
		// not unloaded twice.
		if (!string.IsNullOrEmpty(currentLoadedPictureName))
		{
			ResourceManager.Instance.UnloadResource(currentLoadedPictureName);
			currentLoadedPictureName = string.Empty;
		}
	}

    #endregion
}
