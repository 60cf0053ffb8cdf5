/*
 * Runs the top navigation bar: it shows or hides itself per screen, slides screen titles in and
 * out, drives the screen and popup currency-bar tweens, and keeps the camera's top offset in line
 * with the bar's height each frame. ScreenShowed is the entry point on a screen change. It swaps
 * the title first and then shows or hides the bar and the currency bar from the inspector screen
 * lists. Back-button clicks are logged, play a sound and are passed on through
 * OnBackButtonClicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUINavigationBar : GUIControl {
	
	/// <summary>
	/// Raised when the currency-bar show tween finishes after ScreenShowed, for a screen in
	/// screensWithCurrencyBar.
	/// </summary>
	public static event System.Action OnCurrencyBarShown;
	
	/// <summary>
	/// Raised at once, not at the end of a tween, when a screen without a currency bar is shown.
	/// </summary>
	public static event System.Action OnCurrencyBarStartHide;
	
	
	private const float BACK_BUTTON_RAYCAST_DISTANCE = 10000.0f;
	
	[SerializeField]
	private tk2dUIItem backButton;
	[SerializeField]
	private TweenPosition currencyBar;
	[SerializeField]
	private TweenPosition popupsCurrencyBar;	
	[SerializeField]
	private tk2dSprite currencyBackground;
	[SerializeField]
	private Transform moneyBarVerticalOffset;
	[SerializeField]
	private Transform moneyBarHorizontalOffset;
	[SerializeField]
	private Transform titleCenterPoint;
	[SerializeField]
	private Transform titleLeftHidePoint;
	[SerializeField]
	private Transform titleRightHidePoint;
	[SerializeField]
	private float titleShowAnimationTime = 0.3f;
	[SerializeField]
	private GUIGemsInfoBar gemsInfoBar;
	[SerializeField]
	private GUICoinsInfoBar coinsInfoBar;
	[SerializeField]
	private GUIEnergyInfoBar energyInfoBar;
	[SerializeField]
	private GUINavigationBarTitle[] titles;
	[SerializeField]
	private float showElementsDelay;
	[SerializeField]
	private float barHeight;
	[SerializeField]
	private float moneyBarHeight;
	[SerializeField]
	private float moneyBarAnimationDelay;
	[SerializeField]
	private List<UIScreenIDEnum> screensWithNavigationBar = new List<UIScreenIDEnum>();
	[SerializeField]
	private List<UIScreenIDEnum> screensWithCurrencyBar = new List<UIScreenIDEnum>();	
	[SerializeField]
	private List<UIPopupIDEnum> popupsWithCurrencyBar = new List<UIPopupIDEnum>();
	[SerializeField]
	private Transform rootTransfrom;
	[SerializeField]
	private Transform moneyBarTransform;
	private Collider backButtonCollider;
	public event System.Action OnBackButtonClicked;
	private GUINavigationBarTitle currentTitle;
	
	/// <summary>
	/// Fetched lazily on first use and cached afterwards.
	/// </summary>
	private Collider BackButtonCollider {
		get {
			if (backButtonCollider == null) {
				backButtonCollider = backButton.GetComponent<Collider>();	
			}
			return backButtonCollider;
		}
	}
	
	/// <summary>
	/// Casts a ray along +z from 10000 units behind the back button. The result is true only when
	/// the first collider hit is the button's own, so any overlay collider in front of it makes
	/// this false. It is always false while the bar is hidden.
	/// </summary>
	public bool IsBackButtonCanBeClicked {
		get {
			bool result = false;
			if (IsShown) {
				var trans = backButton.transform;
				var hitPosition = trans.position - Vector3.forward * BACK_BUTTON_RAYCAST_DISTANCE;
				RaycastHit hit;
				if (Physics.Raycast(hitPosition, Vector3.forward, out hit)) {
					if (hit.collider == BackButtonCollider) {
						result = true;
					}
				}
			}
			return result;
		}
	}
	
	public GUINavigationBarTitle CurrentTitle {
		get {
			return currentTitle;	
		} 
		set {
			currentTitle = value;	
		}
	}
	
	public float TitleShowAnimationTime {
		get {
			return titleShowAnimationTime;	
		} set {
			titleShowAnimationTime = value;	
		}
	}
	
	public float MoneyBarAnimationDelay {
		get {
			return moneyBarAnimationDelay;
		} set {
			moneyBarAnimationDelay = value;
		}
	}
	
	public GUIGemsInfoBar GemsInfoBar {
		get {
			return gemsInfoBar;
		}
	}
	
	public GUICoinsInfoBar CoinsInfoBar {
		get {
			return coinsInfoBar;
		}
	}

	public GUIEnergyInfoBar EnergyInfoBar
	{
		get {
			return energyInfoBar;
		}
	}
	
	/// <summary>
	/// On retina both heights are doubled before any layout uses them. The currency bar's begin
	/// position then sits one money-bar height up. The background's x scale is half the screen
	/// width, and its y scale stretches the sprite to exactly moneyBarHeight: with a retina height
	/// of 40 becoming 80 and a 4-unit sprite, y scale is 20.
	/// </summary>
	private void Start() {
		if (tk2dSystem.IsRetina) {
			moneyBarHeight *= 2.0f;
			barHeight *= 2.0f;
		}
		currencyBar.beginPosition = new Vector3(0.0f, moneyBarHeight, 20.0f);
		// Reset before measuring so that the bounds height reflects the unscaled sprite.
		currencyBackground.scale = Vector3.one;
		currencyBackground.scale = new Vector3(Screen.width * 0.5f, moneyBarHeight / currencyBackground.GetUntrimmedBounds().size.y, 0.0f);
		moneyBarVerticalOffset.localPosition = new Vector3(0.0f, -moneyBarHeight, 0.0f);
		moneyBarHorizontalOffset.localPosition = new Vector3(-ScreenDimentions.Width * 0.5f, 0.0f, 0.0f);
	}	
	
	private void OnEnable() {
		backButton.OnClick += BackButtonClicked;
	}
	
	private void OnDisable() {
		backButton.OnClick -= BackButtonClicked;
	}
	
	/// <summary>
	/// Sets the camera's top offset to the bar height minus the root's local y minus 5. For
	/// example, barHeight 88 with root y 20 gives 63. It writes only when the value changed beyond
	/// float epsilon, and nothing happens until the scene has loaded.
	/// </summary>
	private void LateUpdate() {
		if (GameLoader.SceneDidLoaded) {
			var cameraWorldTop = barHeight - rootTransfrom.localPosition.y - 5.0f;
			if (Mathf.Abs(ThirdPersonCameraControl.Instance.CameraBoundsController.CurrentTopOffset - cameraWorldTop) > float.Epsilon) {
				ThirdPersonCameraControl.Instance.CameraBoundsController.CurrentTopOffset = cameraWorldTop;
			}
		}
	}
	
	/// <summary>
	/// A screen missing from screensWithNavigationBar always yields 0, even if it is listed for the
	/// currency bar. With both lists matching, the result is barHeight plus moneyBarHeight.
	/// </summary>
	public float GetBarHeightForScreen(UIScreenIDEnum screenID) {
		float result = 0.0f;
		if (screensWithNavigationBar.Contains(screenID)) {
			result = barHeight;
		} else {
			return 0.0f;
		}
		if (screensWithCurrencyBar.Contains(screenID)) {
			result += moneyBarHeight;
		}
		return result;
	}
	
	/// <summary>
	/// hideDuration below zero, the default -1, keeps the tween's current duration; any
	/// non-negative value is written onto the root TweenPosition and stays there for later hides.
	/// </summary>
	public void ScreenShowed(UIScreenIDEnum screenID, bool isPreviousScreen = false, float hideDuration = -1f) {
		// The title runs before Show or Hide, so ShowTitleForScreenID sees IsShown as it was
		// before this screen change.
		ShowTitleForScreenID(screenID, isPreviousScreen);
		if (screensWithNavigationBar.Contains(screenID) && !IsShown) {
			Show();
		} else if (!screensWithNavigationBar.Contains(screenID) && IsShown) {
            if (hideDuration >= 0f)
            {
                rootTransfrom.GetComponent<TweenPosition>().duration = hideDuration;
            }
			Hide();
		}
		if (screensWithCurrencyBar.Contains(screenID)) {
			currencyBar.SetEndState(moneyBarAnimationDelay);
			// Replaces any earlier finish delegate, so only one OnCurrencyBarShown fires per
			// completed show tween.
			currencyBar.SetOnFinishedDelegate((ITweener a) => {
				if (OnCurrencyBarShown != null) {
					OnCurrencyBarShown();
				}
			});
		} else {
			currencyBar.SetBeginState(moneyBarAnimationDelay);
			if (OnCurrencyBarStartHide != null) {
				OnCurrencyBarStartHide();
			}
		}
	}
	
	public void PopupShowed(UIPopupIDEnum popupID) {
		if (popupsWithCurrencyBar.Contains(popupID)) {
			popupsCurrencyBar.SetEndState(0f);
		}
	}
	
	/// <summary>
	/// Resets the popup currency bar for any popup, whether or not that popup showed it.
	/// </summary>
	public void PopupHidden() {
		popupsCurrencyBar.SetBeginState();
	}
	
	/// <summary>
	/// Picks the first title whose ScreenID matches, or null if none does. When going back, the new
	/// title slides in from the left and the old one leaves to the right; going forward reverses
	/// both. Fade tweens run at half the title animation time, and currentTitle becomes the matched
	/// title, even when it is null.
	/// </summary>
	private void ShowTitleForScreenID(UIScreenIDEnum screenID, bool isPreviousScreen = false) {
		GUINavigationBarTitle targetTitle = null;
		foreach (GUINavigationBarTitle title in titles) {
			if (title.ScreenID == screenID) {
				targetTitle = title;
				break;
			}
		}
		if (targetTitle != null) {
			if (targetTitle.BackButton != null) {
				if (!targetTitle.BackButton.IsShown) {
					targetTitle.BackButton.Show(null, false, showElementsDelay, true);		
				}
			}
			if (targetTitle.Title != null) {
				targetTitle.TitleWillAppear();
				var titleAnimation = Tweener.InitGO<TweenTransform>(targetTitle.Title.gameObject, titleShowAnimationTime);
				if (isPreviousScreen) {
					titleAnimation.beginTransform = titleLeftHidePoint;
					titleAnimation.endTransform = titleCenterPoint;
				} else {
					titleAnimation.beginTransform = titleRightHidePoint;
					titleAnimation.endTransform = titleCenterPoint;
				}
				titleAnimation.Delay = showElementsDelay;
				// Clears any finish callback left on this tween so that it does not fire while the
				// title slides in.
				titleAnimation.SetOnFinishedDelegate(null);
				titleAnimation.Play(true);
			}
			if (targetTitle.FadeTween != null) {
				targetTitle.FadeTween.duration = titleShowAnimationTime * 0.5f;
				targetTitle.FadeTween.SetEndState(titleShowAnimationTime * 0.5f);
			}
		}
		if (currentTitle != null) {
			if (currentTitle.BackButton != null) {
				// The old back button is hidden only when the new title has none. It hides at once
				// if the new screen keeps the bar or the bar is already hidden; otherwise it hides
				// with the element delay while the whole bar hides.
				if (targetTitle == null || targetTitle.BackButton == null) {
					if (screensWithNavigationBar.Contains(screenID) || !IsShown) {
						currentTitle.BackButton.Hide();
					} else {
						currentTitle.BackButton.Hide(null, false, showElementsDelay, true);
					}
				}
			}
			if (currentTitle.Title != null) {	
				var titleAnimation = Tweener.InitGO<TweenTransform>(currentTitle.Title.gameObject, titleShowAnimationTime);
				if (isPreviousScreen) {
					titleAnimation.beginTransform = titleCenterPoint;
					titleAnimation.endTransform = titleRightHidePoint;
				} else {
					titleAnimation.beginTransform = titleCenterPoint;
					titleAnimation.endTransform = titleLeftHidePoint;
				}
				titleAnimation.Play(true);
				// Copied to a local because currentTitle is reassigned at the end of this method
				// and the closure must still refer to the outgoing title.
				var titleToDisappear = currentTitle;
				titleAnimation.SetOnFinishedDelegate((ITweener iTween) => {
					titleToDisappear.TitleDisappeared();
				});
			}
			if (currentTitle.FadeTween != null) {
				currentTitle.FadeTween.duration = titleShowAnimationTime * 0.5f;
				currentTitle.FadeTween.SetBeginState();
			}
		}
		currentTitle = targetTitle;
	}
	
	/// <summary>
	/// Logs the click as screen ID plus back tag; on the heroes screen, the current gun ID is
	/// placed between them.
	/// </summary>
	private void BackButtonClicked() {
		if (UIManager.Instance.CurrentScreen != null) {
            if (UIManager.Instance.CurrentScreen.ID == UIScreens.HeroesUI)
            {
                DlogManager.DlogButtonOnClick(string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID.ToString(), GunViewController.Instance.CurrentGunID, DlogManager.UP_BACK));
            }
            else
            {
                DlogManager.DlogButtonOnClick(string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID.ToString(), DlogManager.UP_BACK));
            }
		}
		SoundsManager.Play("NavigationBack");
		if (OnBackButtonClicked != null) {
			OnBackButtonClicked();
		}
	}
	
	private void HomeButtonClicked() {
		GameStateMachine.Instance.Menu();
		ScreenShotManager.Instance.Hide();
	}
	
	private void ShopButtonClicked() {
		
	}
	
	private void MapButtonClicked() {
		
	}
}
