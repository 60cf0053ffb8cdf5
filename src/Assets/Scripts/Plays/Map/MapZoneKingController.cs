/*
 * Shows the current king of a map zone as a portrait button, and stays active only when
 * OnLineSetting's IosSettingShow is true at Awake. UpdateZoneKingAvatar takes the first user the
 * leaderboard returns for the zone, swaps the portrait texture and hands that user to a callback.
 * A click plays the push animation and, after a short delay, passes this button's position and
 * zone to ClickAreaKing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class MapZoneKingController : GUIControl
{
	private const float KING_OFFSET = -9f;
	private const float CLICK_DELAY_TIME = 0.3f;
	private const string KING_PUSH = "KingPush";

    private void Awake()
    {
        if(!OnLineSetting.instance.IosSettingShow)
        {
            gameObject.SetActive(false);
        }
    }

    [SerializeField]
    private Button kingButton;
	[SerializeField]
	private MeshRenderer kingFace;
	[SerializeField]
	private List<GameObject> objectsToHide;

	private Transform cachedTransform;
	private Animator kingAnimator;
	private User currentKing;

	public int KingOfZone
	{
		get;
		set;
	}

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}

			return cachedTransform;
		}
	}

	public List<GameObject> ObjectsToHide
	{
		get
		{
			return objectsToHide;
		}
	}

	private Animator KingAnimator
	{
		get
		{
			if (kingAnimator == null)
			{
				kingAnimator = GetComponent<Animator>();
			}

			return kingAnimator;
		}
	}

	#region MonoBehaviourMethods

	private void OnEnable()
	{
		kingButton.onClick.AddListener(KingButtonClicked);
	}

	private void OnDisable()
	{
		// RemoveAllListeners drops every runtime listener on the button, not only the one OnEnable
		// added.
		kingButton.onClick.RemoveAllListeners();
	}

	#endregion MonoBehaviourMethods

	public void UnloadZoneKingAvatar(UserType type)
	{
		if (currentKing != null && currentKing.UserType == type)
		{
			currentKing.UnloadHighResAvatar();
			currentKing = null;
		}
	}

	public void UpdateZoneKingAvatar(CurrentKingDelegate result)
	{
		// Zones are looked up with KingOfZone minus one, and a null or empty list leaves the
		// portrait unchanged and never invokes result.
		List<User> zoneKings = SingletonMonoBehaviour<LeaderboardManager>.Instance.GetZoneKings(KingOfZone - 1);
		if (zoneKings != null && zoneKings.Count > 0)
		{
			if (currentKing == null)
			{
				currentKing = zoneKings[0];
			}
			else if (currentKing != zoneKings[0])
			{
				currentKing.UnloadAvatar();
				currentKing = zoneKings[0];
			}
			else
			{
				currentKing = zoneKings[0];
			}

			LoadAvatarToPortrait();
			result(currentKing);
		}
	}

	private void LoadAvatarToPortrait()
	{
		// The default avatar shows until the first load returns, and the second load starts only
		// after the first. Each callback checks that kingFace and its material still exist, since
		// Unity's bool test is false once they are destroyed.
		kingFace.material.mainTexture = User.DefaultUserAvatar;

		currentKing.LoadAvatar((Texture texture) =>
		{
			if (kingFace && kingFace.material)
			{
				kingFace.material.mainTexture = texture;

				currentKing.LoadAvatar((Texture highResTexture) =>
				{
					if (kingFace && kingFace.material)
					{
						kingFace.material.mainTexture = highResTexture;
					}
				});
			}
		});
	}

	private void KingButtonClicked()
	{
		DlogManager.DlogButtonOnClick("Map.Frame");
		StartCoroutine(ClickWithDelay());
	}

	private IEnumerator ClickWithDelay()
	{
		KingAnimator.SetTrigger(KING_PUSH);

		yield return new WaitForSeconds(CLICK_DELAY_TIME);

		// KING_OFFSET shifts the depth, so a local z of 20 is sent as 11.
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ClickAreaKing(CachedTransform.localPosition.z + KING_OFFSET, CachedTransform.localPosition.x, KingOfZone, gameObject);
	}

	public delegate void CurrentKingDelegate(User result);
}
