/*
 * Pins a group of tk2d sprites and texts on the UI camera over a map point, and fades the group in
 * or out by its distance from the map camera. Owners set MainCamera, CameraTransform and
 * ConnectedToTransform, and until all three are set SetPosition does nothing. The map controller's
 * position-change events call SetPosition, which decides visibility and, while the group is
 * visible, runs NextPosition to project the point through the map camera onto the UI camera.
 * Toggling Showed restarts a fade coroutine, and when a fade-out ends the group is parked far
 * off-screen at positionToHide.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MapPosConverter : MonoBehaviour
{
	protected const float RANGE_TO_SHOW = 30;

	[SerializeField]
	protected Vector3 positionOffset = new Vector3(1, 0f, 0f);
	[SerializeField]
	private float showHideTimer = 0.2f;
    [SerializeField]
    private float minimumRange = 5f;
    [SerializeField]
    private float rangeToShow = 30f;
    [SerializeField]
    private float rangeToHide = 40f;

	private static readonly Vector3 positionToHide = new Vector3(-10000f, 0f, 0f);

	protected Vector3 worldSpace;
	protected Vector3 vPos;
	protected Vector3 mapworldSpace;
	protected Vector2 screenSpace;

	protected int screenWidth;

	protected Vector3 posOffset;

	private Transform cachedTransform;
	private List<tk2dBaseSprite> sprites = new List<tk2dBaseSprite>();
	private List<tk2dTextMesh> texts = new List<tk2dTextMesh>();
	/// <summary>
	/// Holds the alpha each sprite had when first collected, so fades scale toward that value
	/// rather than toward full opacity.
	/// </summary>
	private Dictionary<tk2dBaseSprite, float> maxSpriteAlpha = new Dictionary<tk2dBaseSprite, float>();
	private bool showed;
	private float range;
	private bool isHidePosition;

	private Profile cachedProfile;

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

	public int ZOffset
	{
		get;
		set;
	}

	public Camera MainCamera
	{
		get;
		set;
	}

	public Transform CameraTransform
	{
		get;
		set;
	}

	public Transform ConnectedToTransform
	{
		get;
		set;
	}

	private List<tk2dBaseSprite> Sprites
	{
		get
		{
			// Children are collected once, including inactive ones; while none exist, the search
			// repeats on every access.
			if (sprites.Count == 0)
			{
				sprites.AddRange(GetComponentsInChildren<tk2dBaseSprite>(true));

				maxSpriteAlpha.Clear();
				foreach (var sprite in sprites)
				{
					maxSpriteAlpha.Add(sprite, sprite.color.a);
				}
			}

			return sprites;
		}
	}

	private List<tk2dTextMesh> Texts
	{
		get
		{
			if (texts.Count == 0)
			{
				texts.AddRange(GetComponentsInChildren<tk2dTextMesh>(true));
			}

			return texts;
		}
	}

	private bool IsHidePosition
	{
		get
		{
			return isHidePosition;
		}
		set
		{
			isHidePosition = value;

			if (isHidePosition)
			{
				CachedTransform.localPosition = positionToHide;
			}
		}
	}

	private bool Showed
    {
        get
        {
            return showed;
        }
        set
        {
            showed = value;

			// A show clears the parked state at once so the next SetPosition can place the group,
			// while a hide stays in place until its fade-out completes.
			if (showed)
			{
				IsHidePosition = false;
			}

            if (gameObject.activeInHierarchy)
            {
                // Restarting means a reversal mid-fade begins again from timer 0, and an inactive
                // object can't run coroutines, so in that case only the flag changes.
                StopCoroutine("ShowHideCoroutine");
                StartCoroutine("ShowHideCoroutine");
            }
        }
    }

	private Profile CachedProfile
	{
		get
		{
			if (cachedProfile == null)
			{
				cachedProfile = Profile.Instance;
			}

			return cachedProfile;
		}
	}

	#region MonoBehaviourMethods

	private void Start()
	{
		// Snaps straight to the final alpha for the current state, so a hidden group starts
		// transparent and parked off-screen.
		SetAlpha(1f, Showed);

		if (!Showed)
		{
			IsHidePosition = true;
		}
	}

	protected virtual void OnEnable()
	{
		screenWidth = ScriptableSingleton<SizeHelperSettings>.Instance.baseWidth / 2;

		GUIMapLevelsControllerNew.OnMapStuffPositionChange += SetPosition;
		GUIMapLevelsControllerNew.OnMapStuffPositionChangeFault += SetPosition;
    }

    protected virtual void OnDisable()
    {
		GUIMapLevelsControllerNew.OnMapStuffPositionChange -= SetPosition;
		GUIMapLevelsControllerNew.OnMapStuffPositionChangeFault -= SetPosition;
	}

	#endregion MonoBehaviourMethods

	private IEnumerator ShowHideCoroutine()
    {
        float timer = 0f;           

        while (timer < showHideTimer)
        {
            // With the default 0.2 s, a frame at timer 0.1 gives 0.5, which is half faded in or
            // half faded out.
            float timerAlpha = Mathf.Clamp01(timer / showHideTimer);
            SetAlpha(timerAlpha, Showed);

            yield return null;
            timer += Time.deltaTime;
        }

        SetAlpha(1f, Showed);
		if (!Showed)
		{
			IsHidePosition = true;
		}
    }

    protected virtual void SetAlpha(float timerAlpha, bool isShow)
    {
        for (int i = 0; i < Sprites.Count; i++)
        {
			var c = Sprites[i].color;
			c.a = isShow ? timerAlpha * maxSpriteAlpha[Sprites[i]] : maxSpriteAlpha[Sprites[i]] * (1f - timerAlpha);
			Sprites[i].color = c;
        }

		for (int i = 0; i < Texts.Count; i++)
		{
            var c = Texts[i].color;
            c.a = isShow ? timerAlpha : 1f - timerAlpha;
            Texts[i].color = c;
        }
    }

    protected virtual void NextPosition()
    {
        Matrix4x4 toCameraMatrix = MainCamera.worldToCameraMatrix;
        Matrix4x4 fromCameraMatrix = MainCamera.cameraToWorldMatrix;

        worldSpace = ConnectedToTransform.position + posOffset;

        vPos = toCameraMatrix.MultiplyPoint(worldSpace);
		// Camera space looks along negative z, so a point 30 units ahead has z -30 and d -20, and
		// it drops 0.005 × 400 = 2 units in y, while z moves further away by 0.005 × y².
		float d = vPos.z + 10f;
		vPos -= new Vector3(0, 0.005f * d * d, 0.005f * vPos.y * vPos.y) ;

        mapworldSpace = fromCameraMatrix.MultiplyPoint(vPos);

        screenSpace = MainCamera.WorldToScreenPoint(mapworldSpace);
        // The bent point becomes map-camera screen coordinates and then a world point 50 units in
        // front of the UI camera.
        CachedTransform.position = UIManager.Instance.UICamera.ScreenToWorldPoint(new Vector3(screenSpace.x, screenSpace.y, 50));
    }

	public virtual void SetOffset(InfoPosition side)
	{
	}

	public virtual void GetOffset(InfoPosition side)
	{
		// Left mirrors the x offset, and any other side leaves posOffset as it was.
		switch (side)
		{
		case InfoPosition.Left:
            posOffset = new Vector3(-positionOffset.x, positionOffset.y, positionOffset.z);
			break;
		case InfoPosition.Right:
            posOffset = new Vector3(positionOffset.x, positionOffset.y, positionOffset.z);
			break;
        }
	}

    public virtual void SetPosition()
    {
		if (ConnectedToTransform == null || MainCamera == null || CameraTransform == null)
		{
			return;
		}
		
        // Only the z gap counts: with the defaults, showing needs 5 < range < 30 and hiding needs
        // range < 5 or range > 40, so a range of 35 keeps whatever state the group already has.
        range = Mathf.Abs(CameraTransform.position.z - ConnectedToTransform.position.z);
        if (CachedProfile.FirstLaunchState >= FirstLaunchStates.Animation)
	    {            
            // A call that toggles Showed skips NextPosition, and placement resumes on the next
            // call.
            if (!Showed && range < rangeToShow && range > minimumRange)
            {
                Showed = true;
            }
            else if (Showed && range < minimumRange)
            {
                Showed = false;
            }
            else if (Showed && range > rangeToHide)
            {
                Showed = false;
            }
            else if (!IsHidePosition)
            {
                NextPosition();
            }
            else
            {
                CachedTransform.localPosition = positionToHide;
            }
        }
        else
        {
            // Until FirstLaunchState reaches Animation, the group stays parked whatever the range.
            CachedTransform.localPosition = positionToHide;
        }
	}

    /// <summary>
    /// Moves off-screen without changing Showed, so a visible group is placed again by the next
    /// SetPosition.
    /// </summary>
    public void Hide()
    {
        CachedTransform.localPosition = positionToHide;
    }
}
