/*
 * Holds the gift-pack catalogue as a lazily created singleton. Built-in entries are seeded on
 * first access, and server or cached JSON entries are parsed in and sorted by weight. The raw
 * server array is cached in player prefs so it can be replayed later. Screens call
 * CheckNeedOpenGiftPopup, which filters gifts by screen area, popup type and show state, then
 * opens the first candidate. On a successful purchase, PayGiftSusses grants the reward bundle from
 * the fixed item table, bumps the buy count and refreshes the open UIs, while the rotating
 * character-weapon offer is picked per day and persisted in prefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 礼物系统管理类
/// </summary>
public partial class GiftManager
{
	private static GiftManager instance;

	#region Singleton Safe
	public static GiftManager Instance
	{
		get
		{
			if( instance == null )
			{
				// First access builds the manager and seeds the seven built-in gifts, so gDatas
				// holds them before any config is parsed.
				instance = new GiftManager();
				instance.InitDefaultGift();
			}
				
			return instance;
		}
	}
	#endregion

	/// <summary>
	/// GiftDataParsing sets this to 1, and UpdateGunPriceByOnline consumes that state once, moving
	/// it to 2.
	/// </summary>
	public byte gunPriceState; //在线礼包武器价格的状态,0:还没有,1:需要请求,2:已请求
	

	/// <summary>
	/// 通关超级重生礼包 角色武器绑定
	/// </summary>
	private readonly Dictionary<OutfitID, GunID> m_CharacterWeaponData
		= new Dictionary<OutfitID, GunID> {
			{ OutfitID.Stick    , GunID.Stick },
			{ OutfitID.PirateCannon     , GunID.PirateCannon },
			{ OutfitID.Teach    , GunID.Teach },
			{ OutfitID.M16      , GunID.M16 },
			{ OutfitID.Railgun  , GunID.Railgun },
			{ OutfitID.Shotgun  , GunID.Shotgun },
			{ OutfitID.Chicken  , GunID.Chicken },
			{ OutfitID.Rifle    , GunID.Rifle },
		};

	/// <summary>
	/// 礼物对应的道具数据
	/// </summary>
	readonly Dictionary<GiftName, GiftItemData> m_GiftItemDatas = new Dictionary<GiftName, GiftItemData> {
		{ GiftName.DoubleCoins, new GiftItemData {
				coins = 0,
				gems = 0,
				effects = new List<GiftEffect> {
					new GiftEffect (-1, GiftEvent.DoubleCoins, -1)
				}
			}
		},
		{ GiftName.Revive, new GiftItemData {
				coins = 0,
				gems = 0,
				effects = new List<GiftEffect> {
					new GiftEffect (-1, GiftEvent.SuperResurrection, -1)
				},
			}
		},
		{ GiftName.SVIP, new GiftItemData {
				coins = 0,
				gems = 0,
				heros = new List<OutfitID> { OutfitID.Sprite },
				guns = new List<GunID> { GunID.Sprite },
				effects = new List<GiftEffect> {
					new GiftEffect (-1, GiftEvent.InfiniteBullet, -1 )
				},
			}
		},
		{ GiftName.Multiple15, new GiftItemData {
				coins = 0,
				gems = 0,
				effects = new List<GiftEffect> {
					new GiftEffect (-1, GiftEvent.Multiple15, -1)
				},
			}
		},
		{ GiftName.ExclusivePackage, new GiftItemData {
				coins = 8888,
				gems = 8,
				heros = new List<OutfitID> { OutfitID.BuddyGun },
				guns = new List<GunID> { GunID.BuddyGun },
				items = new Dictionary<BoosterType, int> {
					{ BoosterType.Headstart, 10 },
					{ BoosterType.BonusMultiplier, 10 }
				},
			}
		},
		{ GiftName.HotGift, new GiftItemData {
				coins = 10000,
				gems = 10,
				items = new Dictionary<BoosterType, int> {
					{ BoosterType.Headstart, 5 },
					{ BoosterType.BonusMultiplier, 5 }
				},
			}
		},
		{ GiftName.ThanksGift, new GiftItemData {
				coins = 2000,
				gems = 2,
			}
		},
		{ GiftName.CharacterWeapon, new GiftItemData {
				coins = 12000,
				gems = 12,
				items = new Dictionary<BoosterType, int> {
					{ BoosterType.Headstart, 2 },
					{ BoosterType.BonusMultiplier, 2 }
				},
			}
		},
	};

	string[] btnName = new string[] { "gui.store.button.buy", "gui.gift.button.get", "gui.gift.button.currency" };

	/// <summary>
	/// Live gift list, shared by reference through GD and re-sorted by giftWeight after each parse.
	/// </summary>
	List<GiftDatas> gDatas = new List<GiftDatas>();

	/// <summary>
	/// Single listener called with the prefix-stripped gift id after a purchase; GiftUI assigns it
	/// directly, which replaces any earlier handler.
	/// </summary>
	public System.Action<string> RemoveGiftItem;

	/// <summary>
	/// Starts true and is cleared by the first popType 2 popup, so such popups open at most once
	/// per manager lifetime.
	/// </summary>
	bool hasOpenGiftPop = true;

	/// <summary>
	/// giftButton appends index + 1 to one of these two paths.
	/// </summary>
	string giftButtonpatPath = "Prefabs/UI/Screens/MapUI/GiftButton";
	string giftButtonpatPath_ui = "Prefabs/UI/Screens/MapUI/UIGiftButton";
	string strPrefabeName;

	/// <summary>
	/// GiftUIPrefabs joins path, pLn and the gift type name.
	/// </summary>
	string path = "Prefabs/UI/Popups/Gift/Gift"; //加载预制体路径
	string pLn = "-";	//拼接字符串分割符

	public bool HasPopupInputPhoneNumber;

	/// <summary>
	/// Persisted hero of the rotating character-weapon offer; the default BuddyGun is treated by
	/// GetCharacterWeapon as no hero picked yet.
	/// </summary>
	public OutfitID CurrentPopupHero
	{
		get
		{
			return CustomPlayerPrefs.GetEnumValue("GiftCurrentPopupHero", OutfitID.BuddyGun);
		}
		set
		{
			CustomPlayerPrefs.SetEnumValue("GiftCurrentPopupHero", value);
		}
	}

	/// <summary>
	/// Written together with CurrentPopupHero by GetCharacterWeapon, in its zero-padded
	/// year-month-day form, so the same pick is reused within one day.
	/// </summary>
	public string CurrentPopupHeroDate
	{
		get
		{
			return CustomPlayerPrefs.GetString("CurrentPopupHeroDate");
		}
		set
		{
			CustomPlayerPrefs.SetString("CurrentPopupHeroDate", value);
		}
	}

	public bool PhoneCardGiftHasSubmit
	{
		get
		{
			return CustomPlayerPrefs.GetBool("PhoneCardGiftHasSubmit");
		}
		set
		{
			CustomPlayerPrefs.SetBool("PhoneCardGiftHasSubmit", value);
		}
	}

	/// <summary>
	/// Linear search by id that returns the first match or null, so callers must null-check.
	/// </summary>
	internal GiftDatas GetGiftData( string giftId)
	{
		foreach(GiftDatas gd in gDatas)
		{
			if ( gd.id == giftId )
			{
				return gd;
			}
		}

		return null;
	}

	/// <summary>
	/// Same search keyed by GiftType; if several gifts share a type, only the earliest in the
	/// weight-sorted list is returned.
	/// </summary>
	public GiftDatas GetGiftDataByType(GiftName type)
	{
		foreach(GiftDatas gd in gDatas)
		{
			if( gd.GiftType == type )
			{
				return gd;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the live list itself, so callers see and can change the manager's entries.
	/// </summary>
	public List<GiftDatas> GD
	{
		get
		{
			return gDatas;
		}
	}

	#region 成功支付

	/// <summary>
	/// 支付成功
	/// </summary>
	/// <param name="giftId"></param>
	internal void PayGiftSusses( string giftId)
	{
		//这句应该放到前面去，因为我们针对前缀进行了判断，应该先检查在后进行处理
		giftId = giftId.Replace (BundlePrefixAbstract<BundlePrefixResources>.InAppPurchaseIDPrefix(), string.Empty);
		// Ids without the store prefix pass through unchanged; an unknown id turns the whole
		// method into a no-op.
		GiftDatas giftData = GetGiftData(giftId);
		if (giftData != null)
		{
			try
			{
				// Rewards are granted before BuyNum is incremented, so an exception here skips the
				// count, the UI refresh and the dialog, and the catch below only logs it.
				GetGiftItemData((GiftName)giftData.giftType);

				bool needOpenRefreshResultPop = true;

				// Closes an open gift popup without reopening the previous window.
				GiftPopup gameTrialPop = UIManager.GetByOpen(UIScreens.GiftPopup) as GiftPopup;
				if ( gameTrialPop != null && gameTrialPop.IsShow )
                {
                    gameTrialPop.CloseAndNoOpenPreWind(true);
                }

				// Incremented before RemoveGiftItem fires, so listeners that re-check the gift see
				// the new BuyNum.
				giftData.BuyNum++;

				if( RemoveGiftItem != null ) {  RemoveGiftItem(giftId); }

				//处理购买了续前世礼包后奖励问题
				BonusesUI bonuesUI = UIManager.GetByOpen(UIScreens.BonusesUI) as BonusesUI;
				if (null != bonuesUI && bonuesUI.IsShow)
				{
					bonuesUI.RefreshGiftItems();
				}

				//购买礼包的时候关闭按钮
				MapUI maUI = UIManager.GetByOpen(UIScreens.MapUI) as MapUI;
				if (null != maUI && maUI.IsShow)
				{
					maUI.UpdateGiftButton();
				}

				//游戏内购买续前世后的特殊处理
				if (giftData.giftType == (byte)GiftName.Revive)
				{
					// When Revive is bought during a running game, the player is resurrected at
					// once and the success dialog is suppressed; outside a game the dialog shows
					// as usual.
					GameUI gameUI = UIManager.GetByOpen(UIScreens.GameUI) as GameUI;
					if (null != gameUI && gameUI.IsShow)
					{
						needOpenRefreshResultPop = false;
                        VIPFunctionManager.Instance.gameFirstResurrection = false;
						SingletonMonoBehaviour<ResurrectionManager>.Instance.Resurrect(false, true);
					}
				}

				// Phone-card gifts also open the number input popup, and the success dialog still
				// follows.
				if ( giftData.GiftType == GiftName.PhoneCard )
                {
                    UIManager.Get(UIScreens.InputPhoneNumberPopup).Open(false);
                }

				if (needOpenRefreshResultPop)
				{
					UIManager.Instance.OpenDialog(giftData.giftName + " Purchase Successfully"
											  , "gui.store.button.cn_gift_buyTip", "OK", null, DialogMood.Common, DialogType.other
											  );
				}

			}
			catch( Exception ex)
			{
				Debug.LogError("-------------------------------error ; "+ex);
			}
		}
	}

	#endregion

	/// <summary>
	/// Pushes the online price of the gun tied to a gift into the text tables. SPrice must hold two
	/// parts separated by '-', otherwise sPrices[1] throws; the second part is passed before the
	/// first. The first hero's OutfitID is cast straight to GunID, so the lookup relies on both
	/// enums sharing values, and the price is applied only when the returned gun's id matches.
	/// </summary>
	private void UpdateGunPriceByOnline(GiftDatas gd)
	{
		var sPrices = gd.SPrice.Split(new[] { '-' });
		var key = (GunID) gd.heros[0];
		var gun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(key);
		if (gun != null && gun.GunId == key)
		{
			//英文和当地货币不一样,所以都要更新
			SingletonMonoBehaviour<TextParserManager>.Instance.SetGunPriceByOnLint(gun.GunParamsKey, sPrices[1], sPrices[0]);
		}
	}

	/// <summary>
	/// Updates prices for every ThanksGift entry once after a parse; while gunPriceState is
	/// anything other than 1 it does nothing.
	/// </summary>
	public void UpdateGunPriceByOnline()
	{
		if( gunPriceState == 1 )
		{
			for (int i = 0, imax = gDatas.Count; i < imax; i++)
			{
				var giftDatas = gDatas[i];
				if ( giftDatas.giftType == (byte)GiftName.ThanksGift)
				{
					UpdateGunPriceByOnline( giftDatas );
				}
			}

			gunPriceState = 2;
		}
		
	}

	/// <summary>
	/// Copies the value's ToString into targetValue when the key exists; a missing key leaves
	/// targetValue untouched.
	/// </summary>
	private void GetDataByType(Dictionary<string, object> gData, string sKey, ref string targetValue)
	{
		if (gData.ContainsKey(sKey))
		{
			var result = gData[sKey].ToString();
			targetValue = result;
		}
	}

	/// <summary>
	/// Leaves targetValue unchanged when the key is missing or the text is not an int, so the
	/// caller's default survives; for example "12" gives 12, while "1.5" keeps the old value.
	/// </summary>
	private void GetDataByType(Dictionary<string, object> gData, string sKey, ref int targetValue)
	{
		if (gData.ContainsKey(sKey))
		{
			var result = gData[sKey].ToString();
			int res;
			if (int.TryParse(result, out res))
			{
				targetValue = int.Parse(result);
			}
		}
	}
	
	/// <summary>
	/// Float variant with the same keep-on-failure rule; parsing follows the current culture's
	/// number format.
	/// </summary>
	private void GetDataByType(Dictionary<string, object> gData, string sKey, ref float targetValue)
	{
		if (gData.ContainsKey(sKey))
		{
			var result = gData[sKey].ToString();
			float res;
			if (float.TryParse(result, out res))
			{
				targetValue = float.Parse(result);
			}
		}
	}
	
	/// <summary>
	/// Byte variant: values outside 0 to 255, such as "300" or "-1", fail to parse and keep the old
	/// value.
	/// </summary>
	private void GetDataByType(Dictionary<string, object> gData, string sKey, ref byte targetValue)
	{
		if (gData.ContainsKey(sKey))
		{
			var result = gData[sKey].ToString();
			byte res;
			if (byte.TryParse(result, out res))
			{
				targetValue = byte.Parse(result);
			}
		}
	}

	
	

	/// <summary>
	/// Raw gift config cached as a MiniJSON string in player prefs; an empty stored string reads as
	/// null, and assigning null writes nothing.
	/// </summary>
	private object[] LocalGiftConfigData
	{
		get
		{
			string localDataString = CustomPlayerPrefs.GetString("LocalGiftConfigData", string.Empty);
			if (localDataString != string.Empty)
			{
				return MiniJSON.Json.Deserialize<object[]>(localDataString);
			}
			else
			{
				return null;
			}
		}
		set
		{
			if (value != null)
			{
				CustomPlayerPrefs.SetString("LocalGiftConfigData", MiniJSON.Json.Serialize(value).ToString());
			}
		}
	}

	/// <summary>
	/// Passes each entry to the per-entry overload, then re-sorts the whole list by weight and
	/// flags gun prices for refresh. Every element must be a Dictionary&lt;string, object&gt;, or
	/// the cast throws. Only server data (isLocal false) is written back to the cache, so
	/// LoadLocalConfigData's replay does not rewrite it. A null array returns before any state
	/// changes.
	/// </summary>
	internal void GiftDataParsing(object[] giftDatas, bool isLocal = false)
	{
		if (giftDatas == null)
			return;
		if (gDatas == null)
		{
			gDatas = new List<GiftDatas>();
		}
		//首先收集数据
		for (int i = 0, imax = giftDatas.Length; i < imax; i++)
		{
			var gData = (Dictionary<string, object>) giftDatas[i];
			GiftDataParsing(gData,isLocal);
		}
		//再排序
		gDatas.Sort(SortByWeight);
		gunPriceState = 1;
		if (!isLocal)
		{
			LocalGiftConfigData = giftDatas;
		}
	}
	/// <summary>
	/// Orders gifts by ascending giftWeight; for example, weights 5 and 2 put the 2 first.
	/// </summary>
	private static int SortByWeight(GiftDatas d1, GiftDatas d2)
	{
		if (d1.giftWeight > d2.giftWeight)
		{
			return 1;
		}
		else
		{
			return -1;
		}
	}


	/// <summary>
	/// Returns true when the gift lists no heroes, or when any listed hero outfit is found and not
	/// yet bought; if the listed heroes are all unknown or already bought, it returns false.
	/// </summary>
	internal bool HasPayHero(GiftDatas gDatas)
	{

		bool haspaid = gDatas.heros.Count == 0;
		for (int j = 0, jmax = gDatas.heros.Count; j < jmax; j++)
		{
			var h = OutfitViewController.Instance.GetHeroOutfitByID(gDatas.heros[j]);
			if (h != null && h.IsBought == false)
			{
				haspaid = true;
			}
		}

		return haspaid;
	}

	/// <summary>
	/// When every gift has already been shown, clears all IsShow flags so the rotation starts over;
	/// if any gift is still unshown, nothing changes.
	/// </summary>
	private void InitGiftShow()
	{
		bool needReseIshow = true;
		for (int i = 0, imax = gDatas.Count; i < imax; i++)
		{
			if (!gDatas[i].IsShow)
			{
				needReseIshow = false;
				break;
			}
		}

		if (needReseIshow)
		{
			for (int i = 0, imax = gDatas.Count; i < imax; i++)
			{
				gDatas[i].IsShow = false;
			}
		}
	}
	/// <summary>
	/// 场景开启判断
	/// </summary>
	/// <param name="uid"></param>
	/// <returns></returns>
	public bool CheckNeedOpenGiftPopup(UIScreens uid)
	{
		//强制新手先过新手期
		if (!GuideManager.Instance.IsEndGuide())
		{
			return false;
		}

		// Candidates come sorted by giftIndex, with IsShow reset when all had been shown. The
		// first passing gift is marked shown and opened, so one call opens at most one popup.
		var gifts = GetPopupScreenGifts(uid);
		if (gifts != null && gifts.Count > 0)
		{
			GiftDatas gd = null;
			foreach (var gift in gifts)
			{
				// CanOpenByPopType is evaluated first, so it can spend its session flag or daily
				// marker even when CanBuy or IsShow then rejects the gift.
				if (CanOpenByPopType(gift.popType,gift.id) && gift.CanBuy && !gift.IsShow)
				{
					gift.IsShow = true;
					gd = gift;
					break;
				}
			}

			if (gd != null)
			{
				UIManager.Instance.OpenGiftPopup(gd);
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// giftArea codes: 0 is the map screen, 1 is game over, 2 is either of those, 3 is the gift
	/// screen and 4 is the second-chance popup; any other code never matches.
	/// </summary>
	private bool CanOpenByScreen(byte giftArea,UIScreens uid)
	{
		switch (giftArea)
		{
			case 0:
				if (uid == UIScreens.MapUI)
				{
					return true;
				}
				break;
			case 1:
				if (uid == UIScreens.GameOverUI)
				{
					return true;
				}
				break;
			case 2:
				if (uid == UIScreens.MapUI || uid == UIScreens.GameOverUI)
				{
					return true;
				}
				break;
			case 3:
				if (uid == UIScreens.GiftUI)
				{
					return true;
				}
				break;
			case 4:
				if (uid == UIScreens.SecondChancePopup)
				{
					return true;
				}
				break;
		}
		return false;
	}
	
	/// <summary>
	/// popType 3 always opens. Type 2 opens once per manager lifetime across all such gifts. Type 1
	/// opens once per day per gift, recorded as a pref key of the form
	/// "&lt;CurrentDay&gt;_openPop_&lt;giftId&gt;". Any other value returns false.
	/// </summary>
	private bool CanOpenByPopType(byte popType,string giftId)
	{
		if ( popType == 3)
		{
			return true;
		}
		if ( popType == 2 )
        {
            if ( hasOpenGiftPop )
            {
                hasOpenGiftPop = false;
                return true;
            }
        }
        else if( popType == 1)
        {
            string key = VIPFunctionManager.Instance.CurrentDay + "_openPop_" + giftId;
            if (!CustomPlayerPrefs.HasKey(key))
            {
                CustomPlayerPrefs.SetInt(key, 1);
                return true;
            }
        }

		return false;
	}

	/// <summary>
	/// The threshold is the smallest non-negative limitNum across every loaded gift; for example,
	/// limits 1, 9999 and -1 give 1, so a BuyNum of 1 returns true.
	/// </summary>
	private bool HasBuyGift(GiftDatas gd)
	{
		int limitNum = 999999;

		for (int index = 0, len = gDatas.Count; index < len; index++)
		{
			if (gDatas[index].limitNum < limitNum && gDatas[index].limitNum >= 0)
			{
				limitNum = gDatas[index].limitNum;
			}
		}

		return gd.BuyNum >= limitNum;
	}

	#region UnityObject GiftButton(int index,bool isUI = false)

	/// <summary>
	/// 返回相应礼物按钮
	/// </summary>
	/// <returns>The button.</returns>
	public UnityEngine.Object giftButton(int index, bool isUI = false)
	{
		// The index is zero-based but prefab names start at 1, so index 0 loads GiftButton1; a
		// missing prefab yields null.
		UnityEngine.Object prefabs = Resources.Load((isUI ? giftButtonpatPath_ui : giftButtonpatPath) + (index + 1));

		return prefabs;
	}

	#endregion
	
	#region Replace string.Format

	public string GiftUIPrefabs(GiftDatas gd)
	{
		// For example, a DoubleCoins gift maps to "Prefabs/UI/Popups/Gift/Gift-DoubleCoins".
		string str = path + pLn + ((GiftName)gd.giftType).ToString();

		return str;
	}

	#endregion

	/// <summary>
	/// Returns true as soon as any gift reports CanBuy; an empty list gives false.
	/// </summary>
	public bool HasCanBuyGift
	{
		get
		{
			bool has = false;
			for (int i = 0, imax = GD.Count; i < imax; i++)
			{
				if (GD[i].CanBuy)
				{
					return true;
				}
			}

			return has;
		}
	}
		
	/// <summary>
	/// Seeds seven built-in gifts. All except ExclusivePackage carry limitNum 1, and only
	/// ExclusivePackage and HotGift set homeIconStatus 1, which MapGiftButton requires before it
	/// shows a home icon.
	/// </summary>
	private void InitDefaultGift()
	{
		GiftDatas resu=  new GiftDatas();
		resu.id = "ff2222b1fa08470e96714c66bfdf3f91";
		resu.giftName = "Double Coins";
		resu.giftDesc = "The coins you should get will be doubled permanently";
		resu.giftType = (byte)GiftName.DoubleCoins;
		resu.btnName = "Buy Now";
		resu.limitNum = 1;
		resu.SPrice="2500";
		var gd_1 = resu;
		gDatas.Add(gd_1);
		//续前世
		var gd_2 = new GiftDatas{id = "d5f570d853ad4b59909f669ff47dd7a0",giftName = "Rebirth privileges", giftDesc = "Get a change to revieve the first time you get dead in each game", giftType = (byte)GiftName.Revive, btnName = "Buy Now", limitNum = 1, SPrice = "2500"};
		gDatas.Add(gd_2);
		//SVIP
		var gd_3 = new GiftDatas{id = "1e48e02fb8ab47e09804f1b133a32f17",giftName = "SVIP", giftDesc = "Get exclusively permanent items", giftType = (byte)GiftName.SVIP, btnName = "Buy Now", limitNum =1, SPrice = "3000"};
		gDatas.Add(gd_3);
		//15倍分数
		var gd_4 = new GiftDatas{id = "ea1ba09f15294278a34296a42ac2f71f",giftName = "15 times of score", giftDesc = "Get 15 times of score bonuus permanently", giftType = (byte)GiftName.Multiple15, btnName = "Buy Now", limitNum = 1, SPrice = "2500"};
		gDatas.Add(gd_4);
		//专属定制礼包
		var gd_5 = new GiftDatas{id = "8163eec643614441b532e9467d4696af",giftName = "Exclusive package", giftDesc = string.Empty, giftType = (byte)GiftName.ExclusivePackage, btnName = "Buy Now", homeIconStatus = 1, limitNum = 9999, SPrice = "3000"};
		gDatas.Add(gd_5);
		//超值礼包
		var gd_6 = new GiftDatas{id = "c9ef924d637b4bc68c44691f97c720fa", giftName = "SUPER VALUE BAG",giftDesc = string.Empty, giftType = (byte)GiftName.HotGift, homeIconStatus = 1, btnName = "Buy Now", limitNum = 1, SPrice = "100"};
		gDatas.Add(gd_6);
		//感恩套餐
		var gd_7 = new GiftDatas{id = "Thanks_package", giftName = "Thanksgiving package", giftDesc = string.Empty, giftType = (byte)GiftName.ThanksGift, btnName = "Buy Now", limitNum = 1, SPrice = "10"};
		gDatas.Add(gd_7);
	}


	/// <summary>
	/// 根据类型返回对应的道具内容
	/// </summary>
	public GiftItemData GetItemData(GiftName gift)
	{
		// Returns the shared table entry, not a copy. For CharacterWeapon, its heros and guns are
		// overwritten in place with today's pick, so the change persists for later callers;
		// unknown gifts give null.
		if (m_GiftItemDatas.ContainsKey(gift)) {
			var item = m_GiftItemDatas [gift];
			if( gift == GiftName.CharacterWeapon ) {
				OutfitID outfitID;
				GunID gunID;
				GetCharacterWeapon (out outfitID, out gunID);
				item.heros = new List<OutfitID> {outfitID};
				item.guns = new List<GunID> {gunID};
			}
			return item;
		}
		return null;
	}

	public void LoadLocalConfigData()
	{
		GiftDataParsing(LocalGiftConfigData, true);
	}

	private void GetGiftItemData( GiftName gift )
	{
		// Grants the gift's bundle through GiftItemData.Get; gifts with no table entry grant
		// nothing.
		var data = GetItemData ( gift );
		if( data != null ) {
			data.Get ();
		}
	}
	/// <summary>
	/// 根据当天的日期，判断实现角色与武器的概念
	/// </summary>
	public bool GetCharacterWeapon(out OutfitID hero, out GunID gun)
	{
		//默认
		hero = OutfitID.BuddyGun;
		gun = GunID.BuddyGun;

		var currentDateTime = DateTime.Now;
		// The year is padded to at least three digits and the month and day to two, so a
		// four-digit year gives an eight-digit stamp that is compared as a plain string.
		string currentDate = string.Format("{0:000}{1:00}{2:00}", currentDateTime.Year, currentDateTime.Month, currentDateTime.Day);
		//先检查日期是否相同
		if( currentDate == CurrentPopupHeroDate && CurrentPopupHero != OutfitID.BuddyGun ) {
			// If a hero was already picked today, it is kept while still unbought; once bought,
			// the code falls through to pick a new one.
			var h = OutfitViewController.Instance.GetHeroOutfitByID( CurrentPopupHero );
			if( h != null && !h.IsBought )
			{
				hero = CurrentPopupHero;
				gun = m_CharacterWeaponData[CurrentPopupHero];
				return true;
			}
		}

		// Two passes give wrap-around. While a hero is stored, entries are skipped until that hero
		// is reached, then the stored value is reset to BuddyGun so the search resumes at the next
		// entry. For example, with Teach stored, M16 through Rifle are tried on pass one, then
		// Stick through Teach on pass two.
		for (int i = 0; i < 2; i++)
		{
			foreach (var data in m_CharacterWeaponData)
			{
				//第二次循环的时候
				if( CurrentPopupHero != OutfitID.BuddyGun ) {
					if( CurrentPopupHero == data.Key ) {
						CurrentPopupHero = OutfitID.BuddyGun;
					}
					continue;
				}

				// Outfits missing from the view controller count as available; only outfits that
				// are found and bought are skipped.
				var h = OutfitViewController.Instance.GetHeroOutfitByID( data.Key );
				if( h != null && h.IsBought ) {
					continue;
				}

				hero = data.Key;
				gun = data.Value;
				// Stores the pick with today's stamp so later calls on the same day return it.
				CurrentPopupHero = hero;
				CurrentPopupHeroDate = currentDate;
				return true;
			}
		}

		// No available hero was found, so hero and gun stay BuddyGun.
		return false;
	}

	/// <summary>
	/// 根据弹出的场景取出当前场景可以弹出的礼包数据
	/// </summary>
	/// <returns></returns>
	private List<GiftDatas> GetPopupScreenGifts(UIScreens ui)
	{
		// A candidate needs a non-zero popType, CanBuy and a giftArea that matches the screen.
		var giftsList = new List<GiftDatas>();
		foreach (var item in gDatas)
		{
			if (item.popType != 0 && item.CanBuy && CanOpenByScreen(item.giftArea,ui))
			{
				giftsList.Add(item);
			}
		}

		// Resets IsShow on the candidates when all have been shown; this runs before the sort.
		InitPopupGifts(ref giftsList);
		
		//根据giftIndex排序
		giftsList.Sort((x, y) => x.giftIndex.CompareTo(y.giftIndex));

		return giftsList;
	}

	/// <summary>
	/// Works like InitGiftShow but only on the given list, skipping nulls; an empty list changes
	/// nothing.
	/// </summary>
	private void InitPopupGifts(ref List<GiftDatas> gifts)
	{
		if (gifts != null)
		{
			bool needReseIshow = true;
			foreach (var item in gifts)
			{
				if (item != null&&!item.IsShow)
				{
					needReseIshow = false;
					break;
				}
			}

			if (needReseIshow)
			{
				foreach (var item in gifts)
				{
					if (item != null)
					{
						item.IsShow = false;
					}
				}
			}
		}
		
	}
	/// <summary>
	/// An empty endTime means no limit; otherwise the current time must lie within the inclusive
	/// range of the two Unix-time strings converted by ActivityManager.
	/// </summary>
	private bool IsInDateTime(string startTime,string endTime)
	{
		if (endTime == string.Empty)
		{
			return true;
		}
		DateTime st = ActivityManager.UnixTimeToDatetime(startTime);
		DateTime et = ActivityManager.UnixTimeToDatetime(endTime);
		DateTime nt = DateTime.Now;
		return nt >= st && nt <= et;
	}
}
