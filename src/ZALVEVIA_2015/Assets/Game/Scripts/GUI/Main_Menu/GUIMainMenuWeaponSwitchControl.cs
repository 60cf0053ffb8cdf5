/*
 * Moves the main-menu gun selection through the ordered list scrollOrder. It is driven by the left
 * and right buttons, by horizontal touch drags while shown, and by screen transitions back to the
 * last selected gun. At Start, scrollOrder is rebuilt from a remotely configured list of gun
 * names, and any serialized ids that list leaves out are appended. Each caller sets the shared
 * gunGradeAddition before calling SwitchWeapon. SwitchWeapon slides the character roots and panels
 * out, sets GunViewController's CurrentGunID in the hide tween's finish callback, teleports the
 * roots to the opposite side and slides them back in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using PathologicalGames;
/// <summary>
/// this control switch character when gamer scrolling right and left in the inability screen
/// </summary>
public class GUIMainMenuWeaponSwitchControl : GUIControl
{
	/// <summary>
	/// Z distance the roots slide off to, and the divisor for tween duration. Example: a root at
	/// z=0 heading to 4.1 gives distance 4.1, so the duration is switchTime times 1 times the
	/// multiplier.
	/// </summary>
	private const float ANIMATION_OFFSET = 4.1f;
	string paginationDot = "pagination_dot";
	string paginationDotBig = "pagination_dot_big";

    /// <summary>
    /// Fallback gun names passed to GetTList in ChangeGunsOrder; names that are not GunID members
    /// are dropped there.
    /// </summary>
    readonly List<string> gunsOrder = new List<string>
    {
        "BuddyGun",
        "M16",
        "PirateCannon",
        "Railgun",
		"Chicken",
		"Rifle",
		"Stick",
		"Rambo"
    };

	/// <summary>
	/// Optional; when assigned, it receives the new index after each step-based switch.
	/// </summary>
	[SerializeField] HerosHorizontalScrollSnap horizontalScrollSnap;

	/// <summary>
	/// The list position of each gun defines its left and right neighbours. UpdateScrollButtons
	/// reads the first and last entries, so the list must not be empty.
	/// </summary>
	[SerializeField] List<GunID> scrollOrder;
	/// <summary>
	/// The outfit name root.
	/// </summary>
	[SerializeField] GameObject outfitNameRoot;

	/// <summary>
	/// The info root.
	/// </summary>
	[SerializeField] GameObject infoRoot;

	/// <summary>
	/// The switch time.
	/// </summary>
	[SerializeField] float switchTime = 0.075f;

	[SerializeField] tk2dUIItem scrollLeftButton;
	[SerializeField] tk2dUIItem scrollRightButton;
	[SerializeField] tk2dUIItem chooseButton;

	/// <summary>
	/// Pixel margins from the bottom and top of the screen; a swipe counts only if its start and
	/// current points both lie between them.
	/// </summary>
	[SerializeField] float scrollAreaTopOffset;
	[SerializeField] float scrollAreaBottomOffset;

	/// <summary>
	/// The touch that already caused a switch, so one continuous drag swaps guns once; button
	/// scrolls clear it.
	/// </summary>
	TouchInfo lastTouchToChange;

	/// <summary>
	/// The gun number.
	/// </summary>
	private int gunNumber;

	/// <summary>
	/// The gun grade addition.
	/// </summary>
	private int gunGradeAddition;

	/// <summary>
	/// The scroll disabled.
	/// </summary>
	private bool scrollDisabled;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="GUIMainMenuWeaponSwitchControl"/> scroll disabled.
	/// </summary>
	/// <value><c>true</c> if scroll disabled; otherwise, <c>false</c>.</value>
	public bool ScrollDisabled { get { return scrollDisabled; } set { scrollDisabled = value; } }

	/// <summary>
	/// Gets or sets the switch time.
	/// </summary>
	/// <value>The switch time.</value>
	public float SwitchTime { get { return switchTime; } set { switchTime = value; } }

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		// Paired with the removals in OnDisable so that disabled controls receive no clicks or
		// screen events.
		scrollLeftButton.OnClick += ScrollLeft;
		scrollRightButton.OnClick += ScrollRight;
		UIManager.Instance.OnChangeScreenTransitionStarted += HandleOnScreenChanged;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		scrollLeftButton.OnClick -= ScrollLeft;
		scrollRightButton.OnClick -= ScrollRight;
		UIManager.Instance.OnChangeScreenTransitionStarted -= HandleOnScreenChanged;
	}

	void Start()
	{
        // The order must be built before UpdateScrollButtons compares the current gun against its
        // first and last entries.
        ChangeGunsOrder();
        UpdateScrollButtons();
	}

	/// <summary>
	/// Show the specified onFinished, immediately, delay and callInvokes.
	/// </summary>
	/// <param name="onFinished">On finished.</param>
	/// <param name="immediately">If set to <c>true</c> immediately.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="callInvokes">If set to <c>true</c> call invokes.</param>
	public override void Show(Action<GUIControl> onFinished, bool immediately, float delay = 0.0f, bool callInvokes = true)
	{
		UpdateScrollButtons();
		// Swipe handling is active only between Show and Hide, which removes this handler.
		TouchManager.TouchMoveEvent += HandleTouchMoveEvent;
		base.Show(onFinished, immediately, delay, callInvokes);
	}

	/// <summary>
	/// Hide the specified onFinished, immediately, delay and callInvokes.
	/// </summary>
	/// <param name="onFinished">On finished.</param>
	/// <param name="immediately">If set to <c>true</c> immediately.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="callInvokes">If set to <c>true</c> call invokes.</param>
	public override void Hide(Action<GUIControl> onFinished, bool immediately, float delay = 0.0f, bool callInvokes = true)
	{
		TouchManager.TouchMoveEvent -= HandleTouchMoveEvent;
		base.Hide(onFinished, immediately, delay, callInvokes);
	}

    void ChangeGunsOrder()
    {
        List<string> orderList = SwrveCustomResourceManager.GetTList<string>(SwrveCustomResourceManager.GUN_GENERAL_RES_KEY, SwrveCustomResourceManager.GUNS_ORDER_KEY, gunsOrder);

        List<GunID> newOrder = new List<GunID>();

        foreach (string enumString in orderList)
        {
            // The names must match GunID member names exactly; unknown entries are skipped without
            // error.
            if (Enum.IsDefined(typeof(GunID), enumString))
            {
                newOrder.Add((GunID)(int)Enum.Parse(typeof(GunID), enumString));
            }
        }
            
        // Appends serialized ids the remote list omits so every gun stays reachable. Example:
        // remote [M16, BuddyGun] and serialized [BuddyGun, M16, Railgun] give [M16, BuddyGun,
        // Railgun].
        foreach (GunID existingGunId in scrollOrder)
        {
            if(!newOrder.Contains(existingGunId))
            {
                newOrder.Add(existingGunId);
            }
        }

        scrollOrder = newOrder;
    }

	/// <summary>
	/// Handles the screen change.
	/// </summary>
	/// <param name="currScreen">Current screen.</param>
	private void HandleOnScreenChanged(UIScreens currScreen)
	{
		// When any of these screens starts its transition, the carousel returns to the last
		// selected gun.
		if (currScreen == UIScreens.HeroesUI || currScreen == UIScreens.StoreUI || currScreen == UIScreens.MapUI || currScreen == UIScreens.GameOverUI)
		{
			ScrollToLastSelectedWeapon();
		}
	}

	/// <summary>
	/// Scrolls to last selected weapon.
	/// </summary>
	private void ScrollToLastSelectedWeapon()
	{
		// Indexes default to 0 when a gun is not in scrollOrder. The signed distance is applied in
		// one animated jump: current at 2 and last selected at 5 gives +3, and SwitchWeapon moves
		// straight to index 5.
		if (GunViewController.Instance.LastSelectedGun != GunViewController.Instance.CurrentGunID)
		{
			int lastSelectedGunNumber = 0;
			int lastCurrentGunNumber = 0;
            for (int i = 0; i < scrollOrder.Count; ++i)
            {
                if (scrollOrder[i] == GunViewController.Instance.CurrentGunID)
                {
                    lastCurrentGunNumber = i;
                }

                if (scrollOrder[i] == GunViewController.Instance.LastSelectedGun)
                {
                    lastSelectedGunNumber = i;
                }
            }

            gunGradeAddition = lastSelectedGunNumber - lastCurrentGunNumber;

            SwitchWeapon(true,0,1f);

		}
	}

	public void ScrollToComingSoonWeapon()
	{
		// Falls back to BuddyGun when no gun is flagged; otherwise the first flagged gun in
		// ShootingGuns wins.
		GunID comingSoonGun = GunID.BuddyGun;
		foreach (ShootingGun gun in GunViewController.Instance.ShootingGuns)
		{
			if (gun.IsComingSoonGun)
			{
				comingSoonGun = gun.GunId;
				break;
			}
		}
		int currentGunNumber = 0;
		int lastComingSoonGunNumber = 0;
        for (int i = 0; i < scrollOrder.Count; ++i)
        {

            if (scrollOrder[i] == GunViewController.Instance.CurrentGunID)
            {
                currentGunNumber = i;
            }

            if (scrollOrder[i] == comingSoonGun)
            {
                lastComingSoonGunNumber = i;
            }
        }

        gunGradeAddition = lastComingSoonGunNumber - currentGunNumber;

        // A multiplier of 0.01 makes both tweens nearly instant.
        SwitchWeapon(true,0,0.01f);
		
	}

	/// <summary>
	/// Scrolls to the Right.
	/// </summary>
	public void ScrollRight()
	{
		gunGradeAddition = 1;
		// Clearing this lets the next drag trigger a switch even if it reuses the last touch
		// object.
		lastTouchToChange = null;
		if (UIManager.Instance.CurrentScreen != null)
		{
			// The logged scene name adds one to the GunID enum value of the current gun.
			DlogManager.CurrentSceneName = string.Format("{0}-{1}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID + 1);
			DlogManager.DlogButtonOnClick(string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID, DlogManager.CLICK_RIGHT));
		}
		SwitchWeapon(true,0,1f);
	}

	/// <summary>
	/// Scrolls to the Left.
	/// </summary>
	public void ScrollLeft()
	{
		gunGradeAddition = -1;
		lastTouchToChange = null;
		if (UIManager.Instance.CurrentScreen != null)
		{
			DlogManager.CurrentSceneName = string.Format("{0}-{1}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID - 1);
			DlogManager.DlogButtonOnClick(string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID, DlogManager.CLICK_LEFT));
		}
		SwitchWeapon(true,0,1f);
	}

	bool isTouchInBounds(TouchInfo touch)
	{
		// Y is measured from the bottom of the screen. Example: with a height of 1080, a top
		// offset of 200 and a bottom offset of 150, both y values must lie strictly between 150
		// and 880.
		return touch.startPosition.y > scrollAreaBottomOffset && touch.startPosition.y < Screen.height - scrollAreaTopOffset && touch.position.y > scrollAreaBottomOffset && touch.position.y < Screen.height - scrollAreaTopOffset;
	}

	void HandleTouchMoveEvent(TouchInfo touch)
	{
		// Ignores further move events from the touch that already switched, and all touches while
		// scrolling is disabled.
		if (lastTouchToChange == touch || scrollDisabled)
			return;
		Vector2 delta = touch.position - touch.startPosition;
		// A drag needs more than 100 pixels of horizontal travel. Dragging right selects the
		// previous gun; the else branch can only be reached with delta.x below -100, so delta.x of
		// -150 selects the next gun.
		if (Mathf.Abs(delta.x) > 100 && isTouchInBounds(touch))
		{
			if (delta.x > 100)
			{
				if (UIManager.Instance.CurrentScreen != null)
				{
					DlogManager.DlogButtonOnClick(string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID, DlogManager.SCROLL_LEFT));
					DlogManager.CurrentSceneName = string.Format("{0}-{1}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID - 1);
				}
				gunGradeAddition = -1;
			}
			else if (delta.x < 100)
			{
				gunGradeAddition = 1;
				if (UIManager.Instance.CurrentScreen != null)
				{
					DlogManager.DlogButtonOnClick(string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID, DlogManager.SCROLL_RIGHT));
					DlogManager.CurrentSceneName = string.Format("{0}-{1}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID + 1);
				}
			}
			lastTouchToChange = touch;
            SwitchWeapon(true,0,1f);
		}
	}

	private void UpdateScrollButtons()
	{
        // With a single gun, the first branch applies and the right button stays visible.
        if (GunViewController.Instance.CurrentGunID == scrollOrder[0])
        {
            scrollLeftButton.gameObject.SetActive(false);
            scrollRightButton.gameObject.SetActive(true);
        }
        else if (GunViewController.Instance.CurrentGunID == scrollOrder[scrollOrder.Count - 1])
        {
            scrollLeftButton.gameObject.SetActive(true);
            scrollRightButton.gameObject.SetActive(false);
        }
        else
        {
            scrollLeftButton.gameObject.SetActive(true);
            scrollRightButton.gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// Gets the gun number.
	/// </summary>
	/// <returns>The gun number.</returns>
	public int GetGunNumber()
	{
		// Returns -1 when LastSelectedGun is not in scrollOrder.
		return scrollOrder.IndexOf(GunViewController.Instance.LastSelectedGun);
	}

	/// <summary>
	/// Switchs the weapon.
	/// </summary>
	/// <param name="isOrdData">If set to <c>true</c> is ord data.</param>
	/// <param name="number">Number.</param>
	public void SwitchWeapon(bool isOrdData = true, int number = 0, float animationSpeedMultiplier = 1)
	{
        // Recomputed from CurrentGunID on every call, so callers only supply the step or the
        // target.
        gunNumber = scrollOrder.IndexOf(GunViewController.Instance.CurrentGunID);

		// In direct mode, number is the target index, and the direction only decides which way the
		// animation runs.
		if (!isOrdData)
		{
			if (gunNumber == number)
			{
				return;
			}

			gunGradeAddition = gunNumber > number ? -1 : 1;
		}

		var buddyRoot = Actor.Instance.switchCharactersRoot;

		// Steps of zero or less are ignored at the first index, and steps of zero or more are
		// ignored at the last index.
		if (!(gunNumber == 0 && gunGradeAddition <= 0))
		{
			if (!(gunNumber == scrollOrder.Count - 1 && gunGradeAddition >= 0))
			{
                float zOffset;
                SoundsManager.Play("ChangeCharacter");
				// A backward step moves the roots to +z and the panels to the right edge; a
				// forward step uses -z and the left edge.
				if (gunGradeAddition < 0)
				{
					zOffset = ANIMATION_OFFSET;
				}
				else
				{
					zOffset = -ANIMATION_OFFSET;
				}
				// Scales the duration by the remaining distance so speed stays constant mid-tween.
				// Example: from z=2 to -4.1 the distance is 6.1, giving a duration of about 1.49
				// times switchTime.
				float animationSpeed = Mathf.Abs(zOffset - buddyRoot.transform.localPosition.z); // For saving speed on any ofset

                var tpHide = TweenPosition.SetPosition(Intro.Instance.Root, new Vector3(0, 0, zOffset), switchTime * animationSpeed / ANIMATION_OFFSET * animationSpeedMultiplier);
				TweenPosition.SetPosition(buddyRoot, new Vector3(0, 0, zOffset), switchTime * animationSpeed / ANIMATION_OFFSET * animationSpeedMultiplier);
				TweenPosition.SetPosition(outfitNameRoot, new Vector3(Mathf.Sign(zOffset) * Screen.width, 0, 0), switchTime * animationSpeed / ANIMATION_OFFSET * animationSpeedMultiplier);
				TweenPosition.SetPosition(infoRoot, new Vector3(Mathf.Sign(zOffset) * Screen.width, 0, 0), switchTime * animationSpeed / ANIMATION_OFFSET * animationSpeedMultiplier);
				// Runs only when the root tween ends; the roots jump to the opposite side so the
				// new gun slides in from there.
				tpHide.SetOnFinishedDelegate((tween) =>
				{
					buddyRoot.transform.position = new Vector3(0.0f, 0.0f, -zOffset);
					Intro.Instance.Root.transform.position = new Vector3(Intro.Instance.Root.transform.position.x, Intro.Instance.Root.transform.position.y, -zOffset);
					outfitNameRoot.transform.localPosition = new Vector3(-Mathf.Sign(zOffset) * Screen.width, 0, 0);
					infoRoot.transform.localPosition = new Vector3(-Mathf.Sign(zOffset) * Screen.width, 0, 0);
					// Step mode adds the signed step to the index recorded at the start of this
					// call; direct mode uses number.
					if (isOrdData)
					{
						gunNumber += gunGradeAddition;

						if(horizontalScrollSnap != null)
						{
							horizontalScrollSnap.SetCurrentNumber(gunNumber, false);
						}
					}
					else
					{
						gunNumber = number;
					}

                        // Changed while everything is off-screen, so UpdateScrollButtons and later
                        // calls read the new gun.
                        GunViewController.Instance.CurrentGunID = scrollOrder[gunNumber];

					UpdateScrollButtons();

					// Detaching the callback keeps this closure from running again if the same
					// TweenPosition finishes another tween.
					tpHide.SetOnFinishedDelegate(null);

                        // The return tween always lasts switchTime times the multiplier and does
                        // not scale with distance.
                        TweenPosition tpShow = TweenPosition.SetPosition(Intro.Instance.Root, new Vector3(0, 0, 0), switchTime * animationSpeedMultiplier);
                        TweenPosition.SetPosition(buddyRoot, new Vector3(0, 0, 0), switchTime * animationSpeedMultiplier);
                        TweenPosition.SetPosition(outfitNameRoot, new Vector3(0, 0, 0), switchTime * animationSpeedMultiplier);
                        TweenPosition.SetPosition(infoRoot, new Vector3(0, 0, 0), switchTime * animationSpeedMultiplier);

                        tpShow.SetOnFinishedDelegate((tw) => {
                            tpShow.SetOnFinishedDelegate(null);
                        });

				});
			}
		}
	}
}
