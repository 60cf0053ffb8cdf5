/*
 * Manages a Unity UI canvas whose screens are identified by UIScreens values. Each screen prefab
 * is loaded from the Resources path in the enum member's Description attribute, cached in a static
 * map, and made the current screen through MoveFront and the CurrentScreen setter. Setting
 * CurrentScreen raises change events, logs analytics, and switches the navigation bar, scene
 * cameras, gyro and touch button. A static back stack (mPreWindowStack, mirrored by the screens id
 * list) supports returning to earlier windows, while a linked list keeps opened UIs ordered front
 * to back. The class also provides helpers for mini-bank purchase popups, dialogs, queued reward
 * popups, energy-gated run start and a timed input lock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.ComponentModel;


public class UIManager : MonoBehaviour 
{
	/// <summary>
	/// Key for the store-data lookup in ShowMiniBank; a stored value above 1 allows the two-pack
	/// mini bank.
	/// </summary>
	private const string MINI_BANK_LEVEL = "mini.bank.level";
	#region __NICHE_LOCK
	/// <summary>
	/// Invoke and CancelInvoke find the method by this string, so it must stay equal to the name of
	/// UnLockScene below.
	/// </summary>
	private const string _UnLockScene = "UnLockScene";
	#endregion

	#region Fields

	/// <summary>
	/// Negative offset.
	/// </summary>
	public const int Z_OFFSET = 10000;
	/// <summary>
	/// Cached singleton, filled lazily by Instance.
	/// </summary>
	private static UIManager instance;

	private BaseUI currentScreen;
    /// <summary>
    /// Set to true when the splash intro fade-out event fires, just before the start screen is
    /// shown.
    /// </summary>
    private bool isSplashIntroWasShowed;

	[SerializeField]
	public ExcessiveManager excessiveManager;
	[SerializeField]
	public ExcessiveBlack excessiveBlack;

	/// <summary>
	/// Active only while the current screen is GameUI or FirstLaunchUI; the CurrentScreen setter
	/// toggles it.
	/// </summary>
	[SerializeField]
	private GameObject touchButton;

	/// <summary>
	/// Serialized copy of the current screen id, updated on every CurrentScreen assignment.
	/// </summary>
	[SerializeField]
	private UIScreens uiscreen;
	
	/// <summary>
	/// May be left empty in the inspector, in which case UICamera falls back to the first child
	/// camera.
	/// </summary>
	[SerializeField]
	private Camera uiCamera;
	
	[SerializeField]
	public NavigationBarManager navigationBar;
	
	/// <summary>
	/// Per-screen camera visibility used by CheckCameras; if the list is empty there, it is filled
	/// with defaults on first use.
	/// </summary>
	[SerializeField]
	private List<ScreenCamerasConfig> cameraConfigs;

	/// <summary>
	/// Shield overlay that ShowShieldUIPopus hides again after 10 seconds.
	/// </summary>
	[SerializeField]
	private GameObject ShieldUIPopus;

	/// <summary>
	/// Blocking panel toggled by lockScene and hidden by UnLockScene.
	/// </summary>
	[SerializeField]
	public GameObject lockPlanel;

	[SerializeField]
	private GameObject broadcastLiveButtons;

	[SerializeField]
	private GameObject loadingBtn;

	[SerializeField]
	private GameObject alphaloading;

	/// <summary>
	/// UI界面摄像机 for UIRole
	/// </summary>
	public Camera roleCamera;
	#endregion
	
	#region Events
	public event Action ScrollToLastSelectedWeaponEvent;
	/// <summary>
	/// Raised near the end of the CurrentScreen setter, after cameras and navigation are updated
	/// and just before OnScreenChanged.
	/// </summary>
	public event Action<UIScreens> OnChangeScreenTransitionStarted;
	/// <summary>
	/// Raised only when the assigned screen differs from the previous one, and before any other
	/// work in the setter.
	/// </summary>
	public event Action<UIScreens> OnChangeCurrentScreen;
	/// <summary>
	/// Raised last on every non-null CurrentScreen assignment, even when the same screen is
	/// assigned again.
	/// </summary>
	public event Action<UIScreens> OnScreenChanged;
	#endregion
	
	
	#region Properties
	/// <summary>
	/// Searches for the scene object only while the cached reference is null, so the search repeats
	/// on each access until a UIManager exists.
	/// </summary>
	public static UIManager Instance
	{
		get
		{
			if (null == instance){
				instance = Utils.FindObject<UIManager>();
			}
			
			return instance;
		}
	}
	
	public Camera UICamera
	{
		get
		{
			if (uiCamera == null){
				uiCamera = GetComponentInChildren<Camera>();
			}
			
			return uiCamera;
		}
	}
	#endregion
	

    /// <summary>
    /// Back stack of earlier windows: the oldest entry is first and the top is last. It is static,
    /// so all instances share it, and it holds no duplicates because AddWindowToStack moves an
    /// existing entry to the top.
    /// </summary>
    public static List<BaseUI>  mPreWindowStack = new List<BaseUI>();
    

	/// <summary>
	/// Opened UIs in front-to-back order: First is the frontmost, which MoveFront adds and
	/// OnShowNavigation places the bar after.
	/// </summary>
	private static LinkedList<BaseUI> openedUIs = new LinkedList<BaseUI>();
	/// <summary>
	/// Instance cache keyed by screen id. Get fills it, and ClearSceneById is the only shown code
	/// that evicts entries.
	/// </summary>
	private static Dictionary<UIScreens, BaseUI> opendUIMap = new Dictionary<UIScreens, BaseUI>();

	/// <summary>
	/// Screen ids kept in the same order as mPreWindowStack. It is pushed and popped together with
	/// the stack.
	/// </summary>
	public List<UIScreens> screens = new List<UIScreens>();


	/// <summary>
	/// Sends a UI to the back of the opened list; Remove first, so the UI is never listed twice.
	/// </summary>
	public static void MoveBehind(BaseUI ui) {
		Remove(ui);
		openedUIs.AddLast(ui);
   }

   public static void Remove(BaseUI ui) {
         openedUIs.Remove(ui);
    }

   /// <summary>
   /// Walks from node toward the front through Previous, placing each UI at x = -index * Z_OFFSET.
   /// Starting at the last node with index 0 puts it at 0, the one before it at -10000, the next at
   /// -20000.
   /// </summary>
   private static void resetAll(LinkedListNode<BaseUI> node,int index){
           if(node==null) return;
            node.Value.transform.localPosition=new Vector3(- index * Z_OFFSET,0,0);
            var next=node.Previous;
            resetAll(next,index+1);
   }

   /// <summary>
   /// Returns the cached instance for the page or, on a miss, instantiates the prefab and caches
   /// whatever NewInstance returns. The cast succeeds only when the cached component really is a T;
   /// otherwise it throws InvalidCastException.
   /// </summary>
   public static T Get<T>(UIScreens page) where T :BaseUI {
		BaseUI ui = null;
        if(!opendUIMap.TryGetValue(page,out ui)){
            ui = NewInstance<T>(page);
            opendUIMap.Add(page,ui);
        }
        return (T)ui;
   }

   /// <summary>
   /// Looks up the cache only and never loads, so it returns null for a screen that has not been
   /// created yet.
   /// </summary>
   public static BaseUI GetByOpen(UIScreens page){
        BaseUI ui = null;
        if(opendUIMap.ContainsKey(page)){
            return opendUIMap[page];
        }
        return ui;
   }

   /// <summary>
   /// Unlike Get&lt;T&gt;, it also stamps the page id onto the instance, and other code relies on
   /// that ID.
   /// </summary>
   public static BaseUI Get(UIScreens page)
	{
		BaseUI ui = Get<BaseUI> (page);
        ui.ID = page;
        return ui;
	}

	/// <summary>
	/// Loads the prefab at the enum's description path and parents it under the manager. It
	/// stretches it to fill the parent (anchors 0 to 1, zero size delta and offset) and leaves it
	/// inactive until opened. It logs and returns null when the resource is missing or has no
	/// BaseUI. It also returns null when the component is not a T, because of the as-cast.
	/// </summary>
	private static T NewInstance<T>(UIScreens page) where T: BaseUI
	{
		string path = GetEnumDes(page);
		UnityEngine.Object resources= Resources.Load(path);
        GameObject go = null;
        if (resources == null)
        {
            Debug.LogError("not find path = " + path);
            return null;
        }
        go = UnityEngine.Object.Instantiate(resources) as GameObject;

		RectTransform rt = go.GetComponent<RectTransform>();
		rt.SetParent(Instance.transform);
		rt.localScale = Vector3.one;
		rt.anchorMin = new Vector2(0,0);
		rt.anchorMax = new Vector2(1,1);
        rt.sizeDelta = new Vector2(0,0);
        rt.anchoredPosition = new Vector2(0,0);
		go.SetActive (false);

        var baseUI = go.GetComponent<BaseUI>();

        if(null == baseUI)
        {
            Debug.LogError("UI预设中未找到BaseUI脚本！");
            return null;
        }

        return baseUI as T;
	}

    /// <summary>
    /// Reads the DescriptionAttribute of the member named by the value. It falls back to ToString
    /// when there is none. A combined flags value renders as "A, B", matches no member, and
    /// therefore also falls back.
    /// </summary>
    public static string GetEnumDes(Enum en)//此方法可以获取指定枚举值的描述，并以指定字符分割
    {
        Type type = en.GetType();//获取类型
        MemberInfo[] memberInfos = type.GetMember(en.ToString());//获取成员
        if (memberInfos != null && memberInfos.Length > 0)
        {
            object[] attrs = memberInfos[0].GetCustomAttributes(typeof(DescriptionAttribute), false);//获取描述特性
            if (attrs != null && attrs.Length > 0)
            {
                return ((DescriptionAttribute)attrs[0]).Description;//返回当前描述
            }
        }
        return en.ToString();
    }

	public BaseUI CurrentScreen {
        get{
            return currentScreen;
        }

        set {

			// Assigning null is ignored entirely, leaving the current screen and all dependent
			// state unchanged.
			if(value != null){
				// Change event and screen analytics fire only on a real change; everything after
				// this block runs even when the same screen is reassigned.
				if (currentScreen != value){
					if (OnChangeCurrentScreen != null){
						OnChangeCurrentScreen(value.ID);
					}
					DlogManager.DlogCustomEvent(DlogManager.BUTTON_OCCURRENCES, "Screens", value.ID.ToString());
				}
				
				currentScreen = value;
				DlogManager.CurrentSceneName = value.ID.ToString ();
				
				// Popups are recognised by the text of the component's ToString, which for a Unity
				// object contains its GameObject name and type. Matching popups leave cameras and
				// the navigation bar as they were.
				if (!value.ToString().Contains("Popup"))
				{
					CheckCameras(currentScreen.ID);
					
					if (value.showNavigationBar)
					{
						// The bar is shown, reordered and notified only when it is inactive. Later
						// screens just update its id, title and tweens.
						if (!navigationBar.gameObject.activeSelf)
						{
							OnShowNavigation();
						}

						
						navigationBar.CurrentScreenId = currentScreen.ID;
						navigationBar.title.text = currentScreen.GetNavigationbarTitle();

						// Title and back-button tweens restart from their start pose on each
						// non-popup screen that shows the bar.
						UITweenPosition uiTweenPosition = navigationBar.title.GetComponent<UITweenPosition>();
						if (uiTweenPosition != null)
						{
							uiTweenPosition.ResetToBeginning();
							uiTweenPosition.PlayForward();
						}
						
						UITweenPosition buttonTweenPosition = navigationBar.upBackButton.GetComponent<UITweenPosition>();
						if (buttonTweenPosition != null)
						{
							buttonTweenPosition.ResetToBeginning();
							buttonTweenPosition.PlayForward();
						}
						
					}
					else
					{
						OnHideNavigation();
					}
				} else {
					// Hides the bar when the buy-hero popup sits over the game-over screen,
					// checked through the entry just below the top of the back stack.
					if(currentScreen.ID == UIScreens.BuyHeroPopup){ // 买英雄购买弹窗
						if (mPreWindowStack.Count > 1 && mPreWindowStack[mPreWindowStack.Count-2].ID == UIScreens.GameOverUI)
                    	{
						OnHideNavigation ();	
                        }
					}

					// 展示买英雄的动态摄像机
					if (roleCamera != null)
					{
						// The role camera renders only for the three hero and gun popups; any
						// other popup turns it off.
						roleCamera.enabled = ((currentScreen.ID == UIScreens.BuyHeroPopup) 
								|| (currentScreen.ID == UIScreens.UpgradeRolePopup)
								|| (currentScreen.ID == UIScreens.BuyGunPopup));
					}
				}
				
				uiscreen = currentScreen.ID;
				touchButton.SetActive(value.ID == UIScreens.GameUI || value.ID == UIScreens.FirstLaunchUI);
				
				if (OnChangeScreenTransitionStarted != null)
				{
					OnChangeScreenTransitionStarted(currentScreen.ID);
				}
				

				if (OnScreenChanged != null){
					OnScreenChanged(currentScreen.ID);
				}
				
				
			}
		}
	}

	public void ShowLoadingPopup(){
		loadingBtn.SetActive (true);
	}

	public void HideLoadingPopup(){
		loadingBtn.SetActive (false);
	}


	public void ShowAlphaLoadingPopup(){
		alphaloading.SetActive (true);
	}
	
	public void HideAlphaLoadingPopup(){
		alphaloading.SetActive (false);
	}

	
	/// <summary>
	/// Pushes a window, or moves it to the top if already stacked: stack [A, B, C] plus B becomes
	/// [A, C, B], with the screens ids reordered the same way.
	/// </summary>
	public void AddWindowToStack(BaseUI wnd){
		
		if (!mPreWindowStack.Contains (wnd)) {

			mPreWindowStack.Add(wnd);
			screens.Add(wnd.ID);
		} else {
			mPreWindowStack.Remove (wnd);
			RemoveSceneById(wnd.ID);
			mPreWindowStack.Add(wnd);
			screens.Add(wnd.ID);
		}


	}
	
	/// <summary>
	/// Drops the top entry and its id. It needs a non-empty stack; on an empty one the index lookup
	/// throws.
	/// </summary>
	public void RemoveAtStack(){
		BaseUI baseUI = mPreWindowStack[mPreWindowStack.Count - 1];
        Debug.LogError("RemoveAtStack wnd.ID 2.0:"+baseUI.ID);
        mPreWindowStack.Remove(baseUI);
        RemoveSceneById(baseUI.ID);
    }

	public void RemoveStack(){
	}
	
	/// <summary>
	/// Pops the top window, then keeps popping while the popped window is a store, gift or dialog
	/// screen. For [Map, GemsUI_new, DialogPopup] it removes the dialog and gems entries and
	/// returns Map, leaving the stack empty. It returns null once the stack runs out.
	/// </summary>
	public BaseUI GetOutStoreWindow(){
		if(mPreWindowStack.Count>0){
			var prewind=mPreWindowStack[mPreWindowStack.Count-1];
            
			RemoveSceneById(prewind.ID);
			
			mPreWindowStack.Remove(prewind);
			
			if(prewind.ID==UIScreens.BonusesUI || prewind.ID==UIScreens.GemsUI_new || prewind.ID==UIScreens.CoinsUI_new || prewind.ID==UIScreens.GiftUI || prewind.ID==UIScreens.DialogPopup){
				return GetOutStoreWindow();
			}
			
			return prewind;
		}

		return null;
	}	

	/// <summary>
	/// Pops the top window without deactivating it. If that window is the current screen, it pops
	/// again, so a back step does not land on the screen already shown.
	/// </summary>
	public BaseUI GetPreWindow ()
	{
		if (mPreWindowStack.Count > 0) {
			var prewind=mPreWindowStack[mPreWindowStack.Count-1];
            
			RemoveSceneById(prewind.ID);
			
			mPreWindowStack.Remove(prewind);

			//防止当前屏幕和上一屏幕相同时  还是回到上级  然后会无限循环
			if(currentScreen==prewind) {
				return GetPreWindow ();
			}


			return prewind;
		}

        return null;	
    }

	/// <summary>
	/// Pops the top window, removes it from the opened list and hides it. It then makes the new top
	/// current, leaving that entry on the stack.
	/// </summary>
	public void ClosePreWindow ()
	{
		if (mPreWindowStack.Count > 0) {
			var prewind = mPreWindowStack [mPreWindowStack.Count - 1];

			Debug.LogError ("~~~~~~~~~~~~~~~~~~~~~~~ClosePreWindow  ui:" + prewind.ID);

			RemoveSceneById (prewind.ID);

			mPreWindowStack.Remove (prewind);
			Remove (prewind);

			prewind.gameObject.SetActive (false);

			if (mPreWindowStack.Count > 0) {
				CurrentScreen = mPreWindowStack [mPreWindowStack.Count - 1];  
			}
		}
	}

	/// <summary>
	/// Needs a non-empty back stack, because a null from GetPreWindow fails on Open. The
	/// RemoveAtStack call afterwards drops whatever is on top once Open has run, and throws if
	/// nothing is left.
	/// </summary>
	public void OpenPreScreen(bool closePreScreen = true)
	{
		GetPreWindow().Open(closePreScreen);
		RemoveAtStack ();
	}

	public void OpenScreen(UIScreens uiScreenId, bool closePreScreen = true) {
		Get(uiScreenId).Open(closePreScreen);
	}

	/// <summary>
	/// List.Remove deletes only the first matching id.
	/// </summary>
	private void RemoveSceneById(UIScreens id)
	{
		screens.Remove (id);
	}
	
	/// <summary>
	/// Destroys the first stacked instance with this id and evicts it from the cache, so the next
	/// Get reloads the prefab. If the id is not stacked, only the id list changes and any cached
	/// instance survives.
	/// </summary>
	public void ClearSceneById(UIScreens id)
	{
		for (int i = 0, len = mPreWindowStack.Count; i < len; i++) {
			if (mPreWindowStack[i].ID == id) {
				var bui=mPreWindowStack[i];

				bui.gameObject.SetActive(false);

				UnityEngine.Object.Destroy (bui.gameObject);
				opendUIMap.Remove (id);
				mPreWindowStack.RemoveAt(i);
				break;
			}
		}
		
		RemoveSceneById(id);
	}
	#region Public Methods
	
	/// <summary>
	/// Offers the refill popup when GUIRefillEnergyPopup allows it and the plain alert otherwise;
	/// both open without closing the current screen.
	/// </summary>
	public void ShowEnergyAlertPopup()
	{
		if(GUIRefillEnergyPopup.ShouldShowRefillPopup){
			Get(UIScreens.EnergyRefillPopup).Open(false);
		}else{
			Get(UIScreens.EnergyAlertPopup).Open(false);
		}

	}

	/// <summary>
	/// Places the bar as the sibling right after the frontmost opened UI; in uGUI later siblings
	/// draw on top. It then notifies OnOpen listeners and runs the bar's guide check.
	/// </summary>
	public void OnShowNavigation()
	{
		navigationBar.gameObject.SetActive(true);
		
		//navigation bar under screen
		LinkedListNode<BaseUI> node = openedUIs.First;
		if (node != null) {
			navigationBar.gameObject.transform.SetSiblingIndex(node.Value.gameObject.transform.GetSiblingIndex() + 1);
		}
		
		if (navigationBar.OnOpen != null){
			navigationBar.OnOpen(navigationBar);
		}
		
		navigationBar.CheckGuide();
	}

	/// <summary>
	/// Hiding is left to the OnClose handler; this method does not deactivate the bar itself.
	/// </summary>
	public void OnHideNavigation()
	{
		if (navigationBar.OnClose != null){
			navigationBar.OnClose(navigationBar);
		}
	}

	public void OnScrollToLastSelectedWeapon()
	{
		if (ScrollToLastSelectedWeaponEvent != null){
			ScrollToLastSelectedWeaponEvent();
		}
	}	
	
	#endregion
	
	#region Methods: screen switching
	/// <summary>
	/// Moves the UI to the last sibling slot (an index equal to childCount clamps to last) and to
	/// the front of the opened list. The previous screen is pushed onto the back stack before
	/// CurrentScreen is reassigned, because the setter reads that stack for the buy-hero case.
	/// </summary>
	public void MoveFront(BaseUI ui, bool isClosePreScreen)
	{
		Remove(ui);
		
		LinkedListNode<BaseUI> node = openedUIs.First;
		if (node != null) {
			ui.gameObject.transform.SetSiblingIndex(transform.childCount);
		}
		
		openedUIs.AddFirst(ui);
		
		//Save previous screen to back to later
		if (currentScreen != null && currentScreen != ui)
		{
			AddWindowToStack(currentScreen);

			if(isClosePreScreen){
				// Closes the previous screen only on request, via a close that does not reopen a
				// prior window.
				currentScreen.CloseAndNoOpenPreWind(false);
			}

		}
		
		CurrentScreen = ui;
	}
	
	private void CheckCameras(UIScreens screenID)
	{
		// The gyro is switched off for any screen except the three 3D-view screens. It is switched
		// back on only when moving from a non-3D screen into one of them.
		if (screenID != UIScreens.FirstLaunchUI && screenID != UIScreens.HeroesUI && screenID != UIScreens.GameStarUI) {
			ThirdPersonCameraControl.Instance.GyroControl.IsGyroActive = false;
		}
		if (currentScreen)
		{
			if (!(currentScreen.ID == UIScreens.FirstLaunchUI || currentScreen.ID == UIScreens.HeroesUI || currentScreen.ID == UIScreens.GameStarUI) 
			    && (screenID == UIScreens.FirstLaunchUI || screenID == UIScreens.HeroesUI || screenID == UIScreens.GameStarUI))
			{
				ThirdPersonCameraControl.Instance.GyroControl.IsGyroActive = true;
			}
		}
		
		// Defaults apply only when the inspector list is empty. Gameplay and map screens show the
		// FX and in-game cameras, while result screens show only the result camera.
		if (cameraConfigs.Count == 0)
		{
			cameraConfigs.Add(new ScreenCamerasConfig{ screen = UIScreens.GunsUI, showFxCamera = true, showIngameCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig{ screen = UIScreens.MapUI, showFxCamera = true, showIngameCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig{ screen = UIScreens.PhotoWallUpgradeUI, showFxCamera = true, showIngameCamera = true});

			cameraConfigs.Add(new ScreenCamerasConfig{ screen = UIScreens.HeroesUI, showFxCamera = true, showIngameCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig{ screen = UIScreens.GameStarUI, showFxCamera = true, showIngameCamera = true});

			cameraConfigs.Add(new ScreenCamerasConfig{ screen = UIScreens.PreGameUI, showFxCamera = true, showIngameCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig{ screen = UIScreens.PreGameChallgeReplayUI, showFxCamera = true, showIngameCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig{ screen = UIScreens.PreGameOldUI, showFxCamera = true, showIngameCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig{ screen = UIScreens.GameUI, showFxCamera = true, showIngameCamera = true});

			cameraConfigs.Add(new ScreenCamerasConfig{ screen = UIScreens.GameOverUI, showResultCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig{ screen = UIScreens.GiftRewardScreenUI, showResultCamera = true});

			cameraConfigs.Add(new ScreenCamerasConfig{ screen = UIScreens.FirstLaunchUI, showFxCamera = true, showIngameCamera = true});

		}
		
		var cameraConfig = cameraConfigs.Find(x => x.screen == screenID);
		if (cameraConfig == null)
		{
			// Screens without a config get all cameras off.
			cameraConfig = new ScreenCamerasConfig();
		}
		
		FullScreenFXManager.Instance.RenderCamera.enabled = cameraConfig.showFxCamera;
		ThirdPersonCameraControl.Instance.GetCamera().enabled = cameraConfig.showIngameCamera;
		BuddyGameOverRenderControl.Instance.renderCamera.enabled = cameraConfig.showResultCamera;
		
		// With no camera rendering behind the UI, the UI camera clears to a solid colour.
		// Otherwise it clears depth only, so the 3D view shows through. GameOverUI, for example,
		// shows only the result camera and uses Depth.
		if (!cameraConfig.showFxCamera && !cameraConfig.showIngameCamera && !cameraConfig.showResultCamera && !cameraConfig.showMapCamera)
		{
			uiCamera.clearFlags = CameraClearFlags.SolidColor;
		}
		else
		{
			uiCamera.clearFlags = CameraClearFlags.Depth;
		}
	}

	
	public void SetBroadcastLiveButtons(bool state)
	{
		broadcastLiveButtons.gameObject.SetActive (state);
	}


	/// <summary>
	/// Each call starts its own 10-second hide timer, so an earlier timer can hide a shield shown
	/// again later.
	/// </summary>
	public void ShowShieldUIPopus()
	{
		ShieldUIPopus.gameObject.SetActive (true);
		StartCoroutine (LoadSieldClose ());
	}

	IEnumerator LoadSieldClose ()
	{
		yield return new WaitForSeconds(10f);
		ShieldUIPopus.gameObject.SetActive (false);
	}

	public void HideShieldUIPopus()
	{
		ShieldUIPopus.gameObject.SetActive (false);
	}



	
	//弹出购买钻石
	public void ShowNoGemsPopup(int needAmount, ShopItem item)
	{
		ShowMiniBank(needAmount, InGameCurrencyType.Gems, item);
	}
	
	//弹出购买金币
	public void ShowNoCoinsPopup(int needAmount, ShopItem item)
	{
		ShowMiniBank(needAmount, InGameCurrencyType.Coins, item);
	}
	
	/// <summary>
	/// Returns every pack whose quantity covers the need, or else only the largest pack. For packs
	/// 100, 500 and 1200, a need of 300 gives [500, 1200] and a need of 2000 gives [1200].
	/// </summary>
	private List<StoreKitShopItem> GetShopItems(List<StoreKitShopItem> cLists,int needAmount){
		var matchingItems=cLists.FindAll(x=>x.Quantity>=needAmount);
		if(matchingItems.Count==0){
			StoreKitShopItem largestItem=null;
			for(int i=0,max=cLists.Count;i<max;i++){
				if(largestItem==null || cLists[i].Quantity>largestItem.Quantity){
					largestItem=cLists[i];
				}
			}
			matchingItems.Add(largestItem);
		}
		
		return matchingItems;
	}

	/// <summary>
	/// Sorts the shop's list in place, largest first. The loop then keeps the last pack that still
	/// covers the need, which is the smallest sufficient pack, and falls back to the largest. For
	/// 1200, 500, 100 and a need of 300 it picks 500; for a need of 5000 it keeps 1200.
	/// </summary>
	public BaseUI ShowMiniBank(int needAmount, InGameCurrencyType currency, ShopItem item)
	{
		StoreKitShopItem miniBankItem = null;
		List<StoreKitShopItem> currencyPurchases = null;

		switch(currency){
		case InGameCurrencyType.Coins:
			currencyPurchases = SingletonMonoBehaviour<ShopManager>.Instance.CoinsPurchases;
			break;
		case InGameCurrencyType.Gems:
			currencyPurchases = SingletonMonoBehaviour<ShopManager>.Instance.GemsPurchases;
			break;
		}

		currencyPurchases.Sort((a,b)=>{ return b.Quantity.CompareTo(a.Quantity); });

		if (currencyPurchases != null)
		{
			foreach (StoreKitShopItem purchase in currencyPurchases)
			{
				if(null == miniBankItem){
					miniBankItem = purchase;
				}else if(purchase.Quantity >= needAmount){
					miniBankItem = purchase;
				}
			}
		}
		
		List<StoreKitShopItem> packs = GetShopItems(currencyPurchases, needAmount);
		// The double popup is used only when the stored level is above 1 and more than one pack
		// covers the need; otherwise the single mini bank shows the chosen pack.
		if (SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.STORE_DATA_KEY, MINI_BANK_LEVEL, 1) > 1 && packs.Count > 1)
		{
			MiniBankDoublePopup doubleBank = Get(UIScreens.MiniBankDoublePopup) as MiniBankDoublePopup;
			doubleBank.SetUpMiniBank(packs, item);
			doubleBank.Open(false);
			return doubleBank;
		}

		MiniBankPopup miniBank = Get(UIScreens.MiniBankPopup) as MiniBankPopup;
		if (miniBank != null){
			miniBank.SetUpMiniBank(miniBankItem, item);
		}
		
		miniBank.Open(false);
		
		return miniBank;
	}	
	#endregion
	
	private void OnEnable() 
	{
	    // Paired with the unsubscribe in OnDisable, so a disabled manager does not react to the
	    // splash event.
	    NewSplashLoader.SplashIntroFadeOut += SplashIntroFadeOut;
	}

	private void OnDisable() 
	{
        // Cancels a pending auto unlock so it cannot fire after the manager is disabled.
        CancelInvoke(_UnLockScene);
	    NewSplashLoader.SplashIntroFadeOut -= SplashIntroFadeOut;

	}

	public void StartScreen()
	{
		StartCoroutine(TryShowStartScreen());
	}

    private void SplashIntroFadeOut()
    {
        isSplashIntroWasShowed = true;
        StartScreen();
    }

	/// <summary>
	/// Returning players go to the map. Players without the first guide finished get the
	/// first-launch screen, with their first-launch state marked Started. The single yield only
	/// makes this a coroutine.
	/// </summary>
	private IEnumerator TryShowStartScreen()
	{
        if(GuideManager.Instance.IsFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID))
        {
            Get (UIScreens.MapUI).Open (false);

        }
        else
        {
            Profile.Instance.FirstLaunchState = FirstLaunchStates.Started;
            Get(UIScreens.FirstLaunchUI).Open(true);
        }

        yield return null;
	}
	
#region Methods: screen switching

		/// <summary>
		/// Configures the shared unlock popup for the zone, key count, node type and price, then
		/// opens it over the current screen.
		/// </summary>
		public void ShowUnlockPopup(int currentZone, int keysToOpenThisGate, NodeTypes nodetype,PriceTierManager.PriceTier price)
		{
			var unlock = Get(UIScreens.UnlockAreaPopup) as UnlockAreaPopup;
			if(unlock != null){
				unlock.SetUnclockConfig(currentZone,keysToOpenThisGate,nodetype,price);
			}
			unlock.Open(false);
		}
#endregion

	#region __NICHE_LOCK

	/// <summary>
	/// With auto unlock, any earlier timer is cancelled and a new 2-second one started. Calling it
	/// with isLock false hides the panel but leaves a pending timer running.
	/// </summary>
	public void lockScene(bool isLock,bool needAutoUnLock=false){
		lockPlanel.SetActive (isLock);
		if (needAutoUnLock && isLock) {
						CancelInvoke (_UnLockScene);
						Invoke (_UnLockScene, 2f);
				}
	}

	void UnLockScene(){
		lockPlanel.SetActive(false);
	}

	#endregion

    #region Tools
	/// <summary>
	/// Queues the reward and tries to show it at once; with defaultSystemReward set, a null reward
	/// is queued.
	/// </summary>
	public void OpenReward(int ammount,InGameCurrencyType _rewardType = InGameCurrencyType.Gems, bool defaultSystemReward = false){
        NodeReward _reward = TempReward(_rewardType, ammount, defaultSystemReward);
		saveRewards.Add(_reward);
        GetTodayFirstReward(null);
    }

    NodeReward TempReward(InGameCurrencyType _rewardType, int ammount, bool defaultSystemReward = false)
    {
        if (!defaultSystemReward)
        {
            if (_rewardType == InGameCurrencyType.Gems)
            {
                return new GemsReward() { Amount = ammount };
            }
            else {
                return new CoinsReward() { Amount = ammount };
            }
        }
        else {
            return null;
        }
    }

	private List<NodeReward> saveRewards = new List<NodeReward> ();
	/// <summary>
	/// Shows the oldest queued reward if CanOpenUI allows it, one reward per call. The method
	/// passes itself as the callback, so it can run again later with a closing UI, from whose
	/// OnClose it then unsubscribes.
	/// </summary>
	void GetTodayFirstReward(BaseUI obj)
    {
		if (saveRewards.Count > 0) {
			bool isCan = UIRelationshipMaintenance.CanOpenUI(Instance.CurrentScreen, UIScreens.NodeRewardPopup, GetTodayFirstReward);
			if (isCan) {
				var getNodeReward = Get (UIScreens.NodeRewardPopup) as NodeRewardPopup;
				getNodeReward.CustomTitle = LocalisationManager.Instance.GetTextByKey ("tutorial.reward_popup_title");
				getNodeReward.CustomReward = saveRewards [0];
				saveRewards.RemoveAt (0);
				getNodeReward.Open (false);
			}
		}

		if (obj != null) {
			obj.OnClose -= GetTodayFirstReward;
		}
    }

    /// <summary>
    /// 单独最简单的打开对话框
    /// </summary>
    /// <param name="content"></param>
    /// <param name="title"></param>
    /// <param name="callback"></param>
    public void OpenDialog(string content, string title = "gui.DialogPopup.title", string btnLabel = "OK", 
        Action<bool> callback = null, DialogMood mood = DialogMood.Common, DialogType type = DialogType.other, List<Action<BaseUI>> _event = null)
    {
		// Uses the one cached DialogPopup, so each call reconfigures the same dialog. The ID is
		// set here because Get<T> does not set it.
		var ui = Get<DialogPopup>(UIScreens.DialogPopup);
		ui.OpenOK(content, title, btnLabel, callback, mood, type);
		ui.OnClose += UIRelationshipMaintenance.CloseUI;
		ui.ID = UIScreens.DialogPopup;
		if(_event != null){
			UIRelationshipMaintenance.AddUIEvent(UIScreens.DialogPopup,_event);
		}
    }
    /// <summary>
    /// 单独最简单的带是否选择对话框
    /// </summary>
    /// <param name="content"></param>
    /// <param name="title"></param>
    /// <param name="btnLabel"></param>
    /// <param name="cancelLabel"></param>
    /// <param name="callback"></param>
    public void OpenDialogYesNO(string content, string title = "gui.DialogPopup.title", string btnLabel = "OK", 
        string cancelLabel = "NO", Action<bool> callback = null, 
        DialogMood mood = DialogMood.Common, DialogType type = DialogType.other,List<Action<BaseUI>> _event = null)
    {
		var ui = Get<DialogPopup>(UIScreens.DialogPopup);
		ui.OpenYesNo(content, title, btnLabel, cancelLabel, callback, mood, type);
		ui.OnClose += UIRelationshipMaintenance.CloseUI;
		ui.ID = UIScreens.DialogPopup;
		if(_event != null){
			UIRelationshipMaintenance.AddUIEvent(UIScreens.DialogPopup,_event);
		}
    }

    /// <summary>
    /// Fills the localised template's %tag_number% and %tag_target% placeholders with the price and
    /// item name before asking.
    /// </summary>
    public void OpenDialogYesNO(string price,string itemName, Action<bool> callback = null)
    {
        string content = LocalisationManager.Instance.GetTextByKey("gui.text.CN.dialog.desc");
        content = content.Replace("%tag_number%", price);
        content = content.Replace("%tag_target%", itemName);

        Instance.OpenDialogYesNO(content, "gui.text.CN.dialog.title", "gui.button.yes", "gui.button.no", callback);
    }
    #endregion

    #region PreGameUI
	public UIScreens PreGameUIScreens(int preGameState = 1)
	{
		// 0 selects the old pre-game screen, 1 the current one, and any other value the challenge
		// replay screen.
		if (preGameState == 0)
			return UIScreens.PreGameOldUI;
		else if (preGameState == 1)
			return UIScreens.PreGameUI;
		else
			return UIScreens.PreGameChallgeReplayUI;
	}

	public bool HasPreGame
	{
		// Dereferences CurrentScreen, so it throws while no screen has been set.
		get{ return CurrentScreen.ID == UIScreens.PreGameUI || CurrentScreen.ID == UIScreens.PreGameOldUI || CurrentScreen.ID == UIScreens.PreGameChallgeReplayUI; }
	}

	public UIScreens PauseScreens()
	{
		return UIScreens.TaskPausePopup;
	}

	public bool HasPause(UIScreens uid)
	{
		return uid == PauseScreens();
	}

	/// <summary>
	/// 从预选页点击Play选击 以及pause界面中Try New Weapon按扭 
	/// 以及再弹出页中的Start run（如RewardUI,FreeCoinsUI,FreeGemsUI）
	/// 
	/// 最终达到中转站的作用
	/// </summary>
	/// <param name="_event">Event.调用此方法的动画回调</param>
	public bool PlayStart(Action<bool> _event,string playEvent="play",ButtonTextWithObject playEnergyObject = null,bool JustStart = false,bool resetChallge=false)
	{



		// Logs a click key of the form screen-gun.event, such as "MapUI-7.play" for screen MapUI,
		// gun 7 and the default event.
		if (Instance.CurrentScreen != null) {
			DlogManager.DlogButtonOnClick(string.Format("{0}-{1}.{2}",Instance.CurrentScreen.ID.ToString(),GunViewController.Instance.CurrentGunID.ToString(),playEvent));
		}

		ChooseCurrentWeapon();
		return StartRun(_event, playEnergyObject, JustStart,resetChallge);
	}

	private void ChooseCurrentWeapon()
	{
		// Re-selects the weapon currently shown so the run uses it.
		GunViewController.Instance.ChooseGun(GunViewController.Instance.CurrentWeapon.GunId);
		Scheduler.Instance.CallMethodWithDelay(this, () =>{}, 1.0f);
	}

	private bool StartRun(Action<bool> _event, ButtonTextWithObject playEnergyObject = null, bool JustStart = false,bool resetChallge=false)
	{
		bool isNeedVideoForFreeGun = false;
		// Nothing happens while a run is in progress or the weapon is neither bought nor in offer
		// mode. In those cases, and when energy is short, it returns false.
		if (GameStateMachine.Instance.CurrentState != GameState.IsRunning)
        {
            if (GunViewController.Instance.CurrentWeapon.IsBought || GunViewController.Instance.CurrentWeapon.IsOfferMode)
            {
                if (SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount < SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay)
				{
					// When energy is short and no free energy is granted, the alert popup opens
					// and the game mode switches to mark.
					if(!Profile.Instance.CheckFreeEnergys(_event))
                	{
                    	if (UIManager.Instance.CurrentScreen != null) {
                        	DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_NO_SUFFICIENT_PLAY);
                    	}
                    	Instance.ShowEnergyAlertPopup();
						GameModeManager.Instance.gameMode = GameModeManager.GameMode.mark;
					}
                }
                else
                {
                    if (UIManager.Instance.CurrentScreen != null) {
                        DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_SUFFICIENT_PLAY);
                    }
                    DlogManager.DlogEvent(string.Format("Hero_{0}_Use", OutfitViewController.Instance.CurrentOutfitID));
					DlogManager.DlogEvent(string.Format("Gun_{0}_Use", GunViewController.Instance.CurrentGunID));
					DlogManager.DlogGameEvent(string.Format("{0}.{1}",DlogManager.PLAY_NUMBER,DlogManager.CurrentDate));
					SingletonMonoBehaviour<DRAROLIXScreenShotManager>.Instance.StartGame();
					// Energy for the run is spent immediately, before the delayed restart.
					SingletonMonoBehaviour<EnergyManager>.Instance.SubEnergyAmount(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay);

					// The restart waits for the energy-change animation, whose length
					// PlayAnimation returns; without a button or a cost, it is scheduled with zero
					// delay.
					float playDelay = 0;
					if (playEnergyObject != null)
					{
						//播放体力changetext动画
						if (SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay > 0)
						{
							playDelay = playEnergyObject.PlayAnimation("-" + SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay);
						}
					}

					// True only on this path, where energy was spent and a run was scheduled.
					isNeedVideoForFreeGun = true;

					Scheduler.Instance.CallMethodWithDelay(this, () =>
			            {
			                GameStateMachine.Instance.Restart();
			                SingletonMonoBehaviour<FyberManager>.Instance.RequestVideoAd();

							if (JustStart)
							{
								Get (UIScreens.PreGameChallgeReplayUI).Open (true);
							}
							else
							{
								//播放关卡加载界面
								Get(UIScreens.PreGameUI).Open(true);
							}
			            }, playDelay);
                }
            }
        }

		return isNeedVideoForFreeGun;
	}


	#endregion

	public MapNodeRewardControl RewardsControl
	{
		get
		{
			// Lazily fetched from the same GameObject.
			if (rewardsControl == null)
			{
				rewardsControl = GetComponent<MapNodeRewardControl>();
			}
			return rewardsControl;
		}
	}

	public GameObject NodeRewardPopupObject(NodeRewardType type)
	{
		return  RewardsControl.GetObjectForType(type);
	}
	/// <summary>
	/// Backing field for RewardsControl.
	/// </summary>
	private MapNodeRewardControl rewardsControl;

    #region __REWARD_STAR_IN_ZONE_
    private GameObject nodeInfoObject;
    public GameObject objChunkByMapUI;
    public GameObject objChunkByOther;
    #endregion

    /// <summary>
    /// Starts a coroutine, so the gift popup appears only after a 1.5-second delay.
    /// </summary>
    internal void OpenGiftPopup(GiftDatas gd)
    {
        StartCoroutine(OpenGiftPopupByTime(gd));
    }

    IEnumerator OpenGiftPopupByTime(GiftDatas gd){
        yield return new WaitForSeconds(1.5f);
        string path = GiftManager.Instance.GiftUIPrefabs(gd);
        UnityEngine.Object uiResource = Resources.Load(path);

        // The popup opens only when GiftManager's prefab path resolves to a resource; the loaded
        // prefab and path are handed to the popup.
        if(uiResource != null){
            var gp = Get(UIScreens.GiftPopup) as GiftPopup;
            if(gp != null){
                gp.GetPrfabspath(gd, path, uiResource);
                gp.Open(false);
            }
        }
    }
}
