/*
 * Runs the main-menu weapon carousel. Arrow buttons, horizontal swipes and programmatic jumps each
 * set a signed step in gunGradeAddition and then call SwitchWeapon. SwitchWeapon tweens the
 * character roots out along z, sets GunViewController's current gun from scrollOrder, and tweens
 * them back to the origin. Start rebuilds scrollOrder once from a remotely supplied name list and
 * appends any serialized guns it lacks. Because gunGradeAddition and gunNumber are shared fields,
 * a caller must set the step before SwitchWeapon reads it.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class MainMenuWeaponSwitchControl : MonoBehaviour {
	/// <summary>
	/// This is the z distance each root moves out to. It is also the divisor that scales tween
	/// duration by distance.
	/// </summary>
	private const float ANIMATION_OFFSET = 4.1f;
	private string paginationDot = "pagination_dot";
	private string paginationDotBig = "pagination_dot_big";
	[SerializeField] private UnityEngine.UI.Extensions.GunsHorizontalScrollSnap horizontalScrollSnap;	// we keep track of guns order with this container
	[SerializeField] public List<GunID> scrollOrder;  // reference to the array of order of guns representation
	[SerializeField] private float switchTime = 0.075f;  // weapon switch animation time
	[SerializeField] private Button scrollLeftButton;  // ref to scroll left button
	[SerializeField] private Button scrollRightButton;  // ref to scroll right button
	[SerializeField] private GunsUI gunsUI;
	[SerializeField] private float scrollAreaTopOffset;  // offset from top of screen when weapon switching allowed
	[SerializeField] private float scrollAreaBottomOffset;  // offset from bottom of screen when weapon switching allowed
	/// <summary>
	/// Holds the touch that last triggered a switch, so one continuing drag switches only once.
	/// Button clicks clear it.
	/// </summary>
	private TouchInfo lastTouchToChange;
	private int gunNumber;  // current weapon number in OrderData container
	/// <summary>
	/// Holds +1 or -1 for single steps, or any signed distance for jumps. SwitchWeapon reads it for
	/// the edge checks, the tween direction and, when number is -1, the new index.
	/// </summary>
	private int gunGradeAddition;  // need this to determine guns in container switching direction
	private bool scrollDisabled;
	/// <summary>
	/// These names are the default handed to the resource lookup. Names that are not GunID members
	/// are dropped during parsing.
	/// </summary>
	private readonly List<string> gunsOrder = new List<string>() { "BuddyGun", "M16", "Teach", "PirateCannon", "Railgun", "Chicken", "Rifle", "Stick", "Shotgun", "Rambo" };

	public bool ScrollDisabled
	{
		get
		{
			return scrollDisabled;
		}
		set
		{
			scrollDisabled = value;
		}
	}

	public float SwitchTime
	{
		get
		{
			return switchTime;
		}
		set
		{
			switchTime = value;
		}
	}

	[SerializeField] private HeroesUI MParnt;
	// Subscribe to UI events
	void OnEnable() {
		gunsUI.OnOpen += OnOpen;
		gunsUI.OnClose += OnClose;
	}
	
	// Unsubscribe
	void OnDisable() {
		gunsUI.OnOpen -= OnOpen;
		gunsUI.OnClose -= OnClose;
	}
	
	void Start() {
		ChangeGunsOrder();
		UpdateScrollButtons();
		UIEventListener.Get(scrollLeftButton.gameObject).onClick += ScrollLeft;
		UIEventListener.Get(scrollRightButton.gameObject).onClick += ScrollRight;
	}	
	
	// UI open event
	public void OnOpen(BaseUI ui) {
		UpdateScrollButtons();
	}	
	
	// UI close event
	public void OnClose(BaseUI ui) {}

	// modifies weapon order according to server data
	private void ChangeGunsOrder() {
        // The built-in gunsOrder list is passed as the default argument of the lookup.
        List<string> gunOrderFromServer = SwrveCustomResourceManager.GetTList(
            SwrveCustomResourceManager.GUN_GENERAL_RES_KEY,
            SwrveCustomResourceManager.GUNS_ORDER_KEY,
            gunsOrder);

		List<GunID> newOrder = new List<GunID>();
		foreach (string curGunStr in gunOrderFromServer)
		{
			// Checking IsDefined first skips unknown names, so Enum.Parse never sees an invalid
			// string.
			if (Enum.IsDefined(typeof(GunID), curGunStr))
			{
				newOrder.Add((GunID)Enum.Parse(typeof(GunID), curGunStr));
			}
		}

		// Serialized guns missing from the server list are appended in their serialized order. For
		// example, server [M16, Railgun] and serialized [BuddyGun, M16] give [M16, Railgun,
		// BuddyGun].
		foreach (GunID id in scrollOrder)
		{
			if ( !newOrder.Contains(id) )
			{
				newOrder.Add(id);
			}
		}
		scrollOrder = newOrder;
	}
	
	// automatically jump to sellected weapon when appropriate
	private void HandleOnScreenChanged ( UIScreenIDEnum currScreen  ) {
		// Only these four screens trigger a jump back to the last selected weapon. Any other
		// screen is ignored.
		switch (currScreen) {
            case UIScreenIDEnum.MainMenuScreen:
		    case UIScreenIDEnum.Store:
		    case UIScreenIDEnum.Map:
		    case UIScreenIDEnum.GameOver:
			    ScrollToLastSelectedWeapon();			
			    break;
		}
	}	
	
	// jumps to last selected weapon
	private void ScrollToLastSelectedWeapon() {
		// calc direction & offset
		if (GunViewController.Instance.LastSelectedGun != GunViewController.Instance.CurrentGunID) {
			// Both positions stay 0 if a gun is not found in scrollOrder.
			int curPosition = 0;
			int destackPosition = 0;
			for (int i = 0; i < scrollOrder.Count; i++) {
                if (scrollOrder[i] == GunViewController.Instance.CurrentGunID) {
					curPosition = i;
				}
                if (scrollOrder [i] == GunViewController.Instance.LastSelectedGun) {
					destackPosition = i;
				}
			}
			// For example, current at index 2 and last selected at 5 gives a step of 3. The finish
			// callback adds it to gunNumber. The 0.01 multiplier makes the tween nearly instant,
			// and that exact value also skips the scroll snap update.
			gunGradeAddition = destackPosition - curPosition;
			// switch to the weapon by jumping
			SwitchWeapon(true, -1, 0.01f);
		}
	}
	public void ScrollToComingSoonWeapon() {
        // BuddyGun is the fallback when no shooting gun is flagged as coming soon.
        GunID comingSoonGunID = GunID.BuddyGun;
        foreach (ShootingGun shootingGun in GunViewController.Instance.ShootingGuns)
        {
            if (shootingGun.IsComingSoonGun)
            {
                comingSoonGunID = shootingGun.GunId;
                break;
            }
        }

        int curPosition = 0;
        int destackPosition = 0;
        for (int i = 0; i < scrollOrder.Count; i++)
        {
            if (scrollOrder[i] == GunViewController.Instance.CurrentGunID)
			{
				curPosition = i;
			}
			if (scrollOrder[i] == comingSoonGunID)
			{
				destackPosition = i;
			}
		}
		gunGradeAddition = destackPosition - curPosition;
		// switch to the weapon by jumping
		SwitchWeapon(true, -1, 0.01f);
	}
	
	// right direction switching button
	public void ScrollRight(GameObject obj) {
        if (MParnt != null && MParnt.LockSceneOperation) return;
		gunGradeAddition = 1;
		lastTouchToChange = null;
        // DLOG: right button click
        if (UIManager.Instance.CurrentScreen != null)
        {
            // The logged name uses the enum member one above the current id. This comes from enum
            // arithmetic, not from the neighbour in scrollOrder.
            DlogManager.CurrentSceneName = $"{UIManager.Instance.CurrentScreen.ID}-{(GunID)(GunViewController.Instance.CurrentGunID + 1)}";
            DlogManager.DlogButtonOnClick($"{UIManager.Instance.CurrentScreen.ID}{GunViewController.Instance.CurrentGunID}.{DlogManager.CLICK_RIGHT}");
        }
        // switch to next weapon in container
		SwitchWeapon( true, -1, 1f );
	}
	
	// left direction switch button
	public void ScrollLeft(GameObject obj) {
        if (MParnt != null && MParnt.LockSceneOperation) return;
		gunGradeAddition = -1;
		lastTouchToChange = null;
        // DLOG: left button click
        if (UIManager.Instance.CurrentScreen != null)
        {
            // Likewise, this names the enum member one below the current id.
            DlogManager.CurrentSceneName = $"{UIManager.Instance.CurrentScreen.ID}-{(GunID)(GunViewController.Instance.CurrentGunID - 1)}";
            DlogManager.DlogButtonOnClick($"{UIManager.Instance.CurrentScreen.ID}{GunViewController.Instance.CurrentGunID}.{DlogManager.CLICK_LEFT}");
        }
        // switch to previous weapon in container
        SwitchWeapon( true, -1, 1f );
	}
	
	// returns true if the touch is inside touch limition zones
	private bool isTouchInBounds(TouchInfo touch) {
		// The nested ifs require both the start and current y to lie strictly between the bottom
		// offset and Screen.height minus the top offset.
		if(touch.startPosition.y > scrollAreaBottomOffset)
		if (touch.startPosition.y < Screen.height - scrollAreaTopOffset) 
		if (touch.position.y > scrollAreaBottomOffset)
		if (touch.position.y < Screen.height - scrollAreaTopOffset)
			return true;
		return false;
	}
	
	// Weapon switching by user touches handling
	private void HandleTouchMoveEvent(TouchInfo touch) {
        // The method ignores a touch that already switched, and does nothing while scrolling is
        // disabled or the parent locks scene operations.
        if (lastTouchToChange == touch || ScrollDisabled || (MParnt != null && MParnt.LockSceneOperation)) {
            return;
        }
        var touchDiff = touch.position - touch.startPosition;
        // A swipe needs more than 100 units of horizontal travel. Dragging right (dx 150) steps to
        // -1, and dragging left (dx -150) steps to +1.
        if (Mathf.Abs(touchDiff.x) > 100f) {
            if (touchDiff.x > 100f) {
                if (UIManager.Instance.CurrentScreen != null)
                {
                    // DLOG: swipe left
                    DlogManager.DlogButtonOnClick($"{UIManager.Instance.CurrentScreen.ID}{GunViewController.Instance.CurrentGunID}.{DlogManager.SCROLL_LEFT}");
                    DlogManager.CurrentSceneName = $"{UIManager.Instance.CurrentScreen.ID}-{(GunID)(GunViewController.Instance.CurrentGunID - 1)}";
                }
                gunGradeAddition = -1;
            }
            else if (touchDiff.x < 100f) {
				gunGradeAddition = 1;
                if (UIManager.Instance.CurrentScreen != null)
                {
                    // DLOG: swipe right
                    DlogManager.DlogButtonOnClick($"{UIManager.Instance.CurrentScreen.ID}{GunViewController.Instance.CurrentGunID}.{DlogManager.SCROLL_RIGHT}");
                    DlogManager.CurrentSceneName = $"{UIManager.Instance.CurrentScreen.ID}-{(GunID)(GunViewController.Instance.CurrentGunID + 1)}";
                }
            }
            // Remembering the touch stops further move events from the same drag from switching
            // again.
            lastTouchToChange = touch;
            SwitchWeapon( true, -1, 1f );
        }
	}
	
	private void UpdateScrollButtons() {
	}
	/// <summary>
	/// BuddyGun is the default and acts as a sentinel for the last selected gun. IndexOf returns -1
	/// when the gun is not in scrollOrder.
	/// </summary>
	public int GetGunNumber(GunID id = GunID.BuddyGun)	//BuddyGun = LastSelectedGun
    {
		if (id == GunID.BuddyGun) {
            id = GunViewController.Instance.LastSelectedGun;
		}
		return scrollOrder.IndexOf(id);
	}
	// switch weapon animation
	public void SwitchWeapon ( bool isOrdData = true, int number = -1, float animationSpeedMultiplier = 1 )
    {
        // gunNumber is recomputed from the current gun on every call, so only gunGradeAddition
        // carries over between calls.
        gunNumber = scrollOrder.IndexOf(GunViewController.Instance.CurrentGunID);

        // With a direct target, the direction comes from comparing indexes. Asking for the current
        // index returns with no animation.
        if (!isOrdData)
        {
            if (gunNumber == number)
            {
                return;
            }
            else if (gunNumber > number)
            {
                gunGradeAddition = -1;
            }
            else
            {
                gunGradeAddition = 1;
            }
        }
        GameObject buddyRoot = Actor.Instance.switchCharactersRoot;

        // These checks are edge guards. At index 0 only a positive step proceeds, and at the last
        // index only a negative one. Otherwise the call does nothing and plays no sound.
        if ((gunNumber != 0) || (gunGradeAddition > 0))
        {
            if ((gunNumber != scrollOrder.Count - 1) || (gunGradeAddition < 0))
            {
                float zOffset;

                SoundsManager.Play("ChangeCharacter");

                // A backward step moves the roots to +4.1, and a forward step moves them to -4.1.
                if (gunGradeAddition < 0)
                {
                    zOffset = ANIMATION_OFFSET;
                }
                else
                {
                    zOffset = -ANIMATION_OFFSET;
                }

                // Duration scales with the distance left to travel. From z 0 to -4.1 it equals
                // switchTime times the multiplier, so 0.075 for a button press. From z -2.05 it
                // would be half that.
                float distanceDelta = Mathf.Abs(zOffset - buddyRoot.transform.localPosition.z);

                // Only the Intro root tween's finish callback drives the switch. The buddy tween
                // runs alongside it with the same duration.
                TweenPosition tpHide = TweenPosition.SetPosition(Intro.Instance.Root, new Vector3(0.0f, 0.0f, zOffset),
                    switchTime * distanceDelta / ANIMATION_OFFSET * animationSpeedMultiplier);
                
                TweenPosition.SetPosition(buddyRoot, new Vector3(0.0f, 0.0f, zOffset),
                    switchTime * distanceDelta / ANIMATION_OFFSET * animationSpeedMultiplier);

                tpHide.SetOnFinishedDelegate(delegate (ITweener tw) {
                    // The roots are placed at the mirrored z, so the show tween brings them in
                    // from the opposite side.
                    buddyRoot.transform.position = new Vector3(0.0f, 0.0f, -zOffset);
                    Intro.Instance.Root.transform.position = new Vector3(Intro.Instance.Root.transform.position.x,
                        Intro.Instance.Root.transform.position.y, -zOffset);

                    if (isOrdData)
                    {
                        // if direct number is not passed, calc incremental number
                        if (number == -1)
                        {
                            gunNumber += gunGradeAddition;
                        }
                        else
                        {
                            gunNumber = number;
                        }

                        // The exact 0.01f literal passed by the jump methods marks a jump. Jumps
                        // leave horizontalScrollSnap unchanged here.
                        if (horizontalScrollSnap != null && animationSpeedMultiplier != 0.01f)
                        {
                            horizontalScrollSnap.SetCurrentNumber(gunNumber, false);
                        }
                    }
                    else
                    {
                        gunNumber = number;
                    }
                    // Setting the current gun here, after the hide tween ends, means the swap
                    // happens while the roots are out of view.
                    GunViewController.Instance.CurrentGunID = scrollOrder[gunNumber];
                    UpdateScrollButtons();
					tpHide.SetOnFinishedDelegate(null);
                    // The show tween uses a fixed switchTime times the multiplier and is not
                    // scaled by distance.
                    TweenPosition tpShow = TweenPosition.SetPosition(Intro.Instance.Root, new Vector3(0.0f, 0.0f, 0.0f),
                        switchTime * animationSpeedMultiplier);

                    TweenPosition.SetPosition(buddyRoot, new Vector3(0.0f, 0.0f, 0.0f),
                        switchTime * animationSpeedMultiplier);
					tpShow.SetOnFinishedDelegate(delegate(ITweener che){
						tpShow.SetOnFinishedDelegate(null);
					});
                });
            }
        }
    }
}
