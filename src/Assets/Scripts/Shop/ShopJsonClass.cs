/*
 * Loads the shop catalogue from a bundled JSON text resource into a lazily created singleton and
 * exposes exchange rates and coin offers from it. The rate and bonus getters return remotely
 * configured values and fall back to the fields read from JSON. Coin offers come from rows whose
 * itemType is 2. They are filtered by availability or by a purchase list from the text parser, or
 * turned into StoreKitShopItem components with tier-ordered icons. ShopDataJson parses the same
 * resource field by field and overwrites the singleton's values, using _load to record whether a
 * parse succeeded so that a failed one can be retried.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System;

public class ShopDataManager{
	/// <summary>
	/// Copied from the parser's _load, so it stays false after a failed parse and loadJson will try
	/// again.
	/// </summary>
	private bool isLoad = false;
	private static ShopDataManager instance = null;
	private static string path = "json/shop_data";
	public string version = null;
	public int gemsPerBux;
	public int coinsPerBux;
	public int energyPerBux;
	public float additionalGemsBonusPercent;
	public float additionalCoinsBonusPercent;
	public float additionalEnergyBonusPercent;
	public List<ShopRow> shopItems = null;
	


	/// <summary>
	/// The first access deserializes the resource text and caches the result, and later accesses
	/// return that same object; the resource at path must exist for the first access to succeed.
	/// </summary>
	public static ShopDataManager Instance {
		get {
			if (instance == null) {
				TextAsset t = Resources.Load(path) as TextAsset;
				instance = Json.Deserialize<ShopDataManager>(t.text);
			}
			return instance;
		}
	}

	public int GemsPerBux
	{
		// The remote value under the store data key takes precedence; the JSON field is only the
		// default.
		get {return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.STORE_DATA_KEY,SwrveCustomResourceManager.GEMS_PER_BUX, gemsPerBux);}
	}
	public int CoinsPerBux
	{
		get {return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.STORE_DATA_KEY,SwrveCustomResourceManager.COINS_PER_BUX, coinsPerBux);}
	}
	public int EnergyPerBux
	{
		get {return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.STORE_DATA_KEY,SwrveCustomResourceManager.ENERGY_PER_BUX, energyPerBux);}
	}
	
	public float AdditionalGemsBonusPercent
	{
		get {return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.STORE_DATA_KEY,SwrveCustomResourceManager.SECOND_GEMS_ITEM, additionalGemsBonusPercent);}
	}
	
	public float AdditionalCoinsBonusPercent
	{
		get {return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.STORE_DATA_KEY,SwrveCustomResourceManager.SECOND_COINS_ITEM, additionalCoinsBonusPercent);}
	}
	
	public float AdditionalEnergyBonusPercent
	{
		get {return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.STORE_DATA_KEY,SwrveCustomResourceManager.SECOND_ENERGY_ITEM, additionalEnergyBonusPercent);}
	}
	
	public List<ShopItemdata> CoinsItems {
		// Only the first row with itemType 2 is read, keeping items whose available flag is 1;
		// this returns null when no such row exists and needs shopItems to be loaded.
		get{
			int count = shopItems.Count;
			for(int i = 0;i<count;i++){
				ShopRow sr = shopItems[i];
				if(sr.itemType==2){
					List<ShopItemdata> li = new List<ShopItemdata>();
					int count1 = sr.items.Count;
					for(int j = 0;j<count1;j++){
						ShopItemdata si = sr.items[j];
						if(si.available==1){
							li.Add(si);
						}
					}
					return li;
				}
			}
			return null;
		}
	}

	public List<ShopItemdata> CoinsItemsByOld
	{
		get{
			// Keeps items of the first itemType 2 row whose shopItemId appears in this list,
			// regardless of availability; an empty list gives an empty result because the inner
			// loop never runs.
			List<string> coinsList = SingletonMonoBehaviour<TextParserManager>.Instance.GetCoinsPurchases();
			int count = shopItems.Count;
			for(int i = 0;i<count;i++){
				ShopRow sr = shopItems[i];
				if(sr.itemType==2){
					List<ShopItemdata> li = new List<ShopItemdata>();
					int count1 = sr.items.Count;
					for(int j = 0;j<count1;j++){
						ShopItemdata si = sr.items[j];
						int count2 = coinsList.Count;
						for(int k = 0;k<count2;k++){
							if(coinsList.Contains(si.shopItemId)){
								li.Add(si);
								break;
							}
						}
					}
					return li;
				}
			}
			return null;
		}
	}
	
	/// <summary>
	/// Unlike CoinsItems, this scans every itemType 2 row. Each available item adds a new
	/// StoreKitShopItem component to target, so repeated calls add further components to the same
	/// object.
	/// </summary>
	public List<StoreKitShopItem> CoinsPurchases(GameObject target)
	{
		List<StoreKitShopItem> _purchases = new List<StoreKitShopItem>();
		
		int count = shopItems.Count;
		for(int i = 0;i<count;i++)
		{
			ShopRow sr = shopItems[i];
			if(sr.itemType==2)
			{
				int count1 = sr.items.Count;
				for(int j = 0;j<count1;j++)
				{
					ShopItemdata si = sr.items[j];
					if(si.available==1)
					{
						StoreKitShopItem item = target.AddComponent<StoreKitShopItem>();
						item.Availible = true;
						item.shopItemID = si.shopItemId;
						item.availible = true;
						item.iconName = si.icon;
						item.tier = si.tier;
						item.shopTitle = si.shopTitle;
						_purchases.Add(item);
					}
				}
			}
		}
		UpdateShopItem(ref _purchases);
		return _purchases;
	}
	/// <summary>
	/// Sorts ascending by Tier and assigns icon suffixes counting down from MAX_GEMS_COINS_INDEX,
	/// clamped to at least 1; with a maximum of 3 and five items the suffixes run 3, 2, 1, 1, 1, so
	/// the lowest tier gets the highest suffix.
	/// </summary>
	private void UpdateShopItem(ref List<StoreKitShopItem> col)
	{
       col.Sort((a, b) => a.Tier.CompareTo(b.Tier));
       int count = ShopItem.MAX_GEMS_COINS_INDEX;
      for (int i = 0; i < col.Count; i++)
       {
           col[i].IconName = ShopItem.COINS_ICON_NAME + Mathf.Clamp(count, 1, ShopItem.MAX_GEMS_COINS_INDEX);
           count--;
       }
	}




	/// <summary>
	/// Runs the field-by-field parser unless an earlier call already succeeded.
	/// </summary>
	private void loadJson(){
		if (!isLoad) {
			ShopDataJson json = new ShopDataJson ();
			json.LoadJson ();
			isLoad = json._load;
			if (isLoad) {
				json = null;
			}
		}
	}
	

}

/// <summary>
/// One offer as read from JSON; an offer is shown by the coin getters only when available equals 1,
/// and tier orders offers within a row.
/// </summary>
public class ShopItemdata{
	public string shopTitle;
	public string icon;
	public string icon2;
	public int num;
	public string desc;
	public int price;
	public int priceType;
	public int available;
	public string shopItemId;
	public int tier;
}

/// <summary>
/// A shop section; itemType 2 marks the section that the coin getters read, and items is null when
/// the JSON row has no offers.
/// </summary>
public class ShopRow{
	
	public int itemType;
	public string sName;
	public string icon;
	public List<ShopItemdata> items;
}


public class ShopDataJson:MonoBehaviour
{
	string path = "json/shop_data";
	#region params
	/// <summary>
	/// JSON key names; each row's offer list is read from shopRows and the row name from sName.
	/// </summary>
	const string version = "version";
	const string gemsPerBux = "gemsPerBux";
	const string coinsPerBux = "coinsPerBux";
	const string energyPerBux = "energyPerBux";
	
	const string additionalGemsBonusPercent = "additionalGemsBonusPercent";
	const string additionalCoinsBonusPercent = "additionalCoinsBonusPercent";
	const string additionalEnergyBonusPercent = "additionalEnergyBonusPercent";
	const string shopItems = "shopItems";
	
	const string itemType = "itemType";
	const string tag_name = "sName";
	const string items = "shopRows";
	const string shopTitle = "shopTitle";
	const string icon = "icon";
	const string icon2 = "icon2";
	const string num = "num";
	const string desc = "desc";
	const string price = "price";
	const string priceType = "priceType";
	const string available = "available";
	const string shopItemId = "shopItemId";
	const string tier = "tier";
	#endregion
	
	void Start () {
		LoadJson();
	}
	
	public bool _load{
		get;set;
	}
	
	public void LoadJson()
	{
		if (!_load) {
			loadCoins ();
		}
	}
	
	void loadCoins ()
	{
		try {
				// Set before parsing and reset to false by the outer catch, so it ends true only
				// when no exception escapes.
				_load = true;
				TextAsset t = Resources.Load(path) as TextAsset;
				ShopDataManager sdm = Json.Deserialize<ShopDataManager>(t.text);
				Dictionary<string, object> dict = Json.Deserialize<Dictionary<string, object>> (t.text);
				string dor0 = dict[version].ToString ();
				string dor1 = dict[gemsPerBux].ToString ();
				string dor2 = dict[coinsPerBux].ToString ();
				string dor3 = dict[energyPerBux].ToString ();
				string dor4 = dict[additionalGemsBonusPercent].ToString ();
				string dor5 = dict[additionalCoinsBonusPercent].ToString ();
				string dor6 = dict[additionalEnergyBonusPercent].ToString ();
				// Accessing Instance creates the singleton from the same resource if needed; its
				// top-level fields are then overwritten with values parsed from the dictionary,
				// and a missing key throws into the outer catch.
				ShopDataManager.Instance.version = dor0;
				ShopDataManager.Instance.gemsPerBux = int.Parse (dor1);
				ShopDataManager.Instance.coinsPerBux = int.Parse (dor2);
				ShopDataManager.Instance.energyPerBux = int.Parse (dor3);
				ShopDataManager.Instance.additionalGemsBonusPercent = float.Parse (dor4);
				ShopDataManager.Instance.additionalCoinsBonusPercent = float.Parse (dor5);
				ShopDataManager.Instance.additionalEnergyBonusPercent = float.Parse (dor6);
				// shopItems is replaced only when the key exists; otherwise the list from the
				// singleton's own deserialization is kept.
				if (dict.ContainsKey (shopItems)) {
					object[] sk = dict [shopItems] as object[];
					int sl = sk.Length;
					List<ShopRow> _list0 = new List<ShopRow> (sl);
					for (int j0=0; j0<sl; j0++) {
						Dictionary<string, object> row = sk [j0] as Dictionary<string, object>;
					
						string _dor0 = row [itemType].ToString ();		
						string _dor1 = row [tag_name].ToString ();
						string _dor2 = row [icon].ToString ();
						ShopRow sr = new ShopRow ();
						sr.itemType = int.Parse (_dor0);
						sr.sName = _dor1;
						sr.icon = _dor2;
						// items stays null when a row has no shopRows entry or when that entry is
						// empty.
						if (row.ContainsKey (items)) {
							object[] coinItem = row [items] as object[];
							int coinItem_Length = coinItem.Length;
							if (coinItem_Length > 0) {
								sr.items = new List<ShopItemdata> (coinItem_Length);
								for (int i=0; i<coinItem_Length; i++) {
									Dictionary<string, object> di = coinItem [i] as Dictionary<string, object>;
									// A missing key or an unparsable number skips only this offer
									// and logs its keys and values; the remaining offers are still
									// read.
									try{
											string _d0 = di [shopTitle].ToString ();	
											string _d1 = di [icon].ToString ();
											string _d2 = di [icon2].ToString ();
											string _d3 = di [num].ToString ();
											string _d4 = di [desc].ToString ();
											string _d5 = di [price].ToString ();
											string _d6 = di [priceType].ToString ();
											string _d7 = di [available].ToString ();
											string _d8 = di [shopItemId].ToString ();
											string _d9 = di [tier].ToString ();
											ShopItemdata ct = new ShopItemdata ();
											ct.shopTitle = _d0;
											ct.icon = _d1;
											ct.icon2 = _d2;
											ct.num = int.Parse (_d3);
											ct.desc = _d4;
											ct.price = int.Parse (_d5);
											ct.priceType = int.Parse (_d6);
											ct.available = int.Parse (_d7);
											ct.shopItemId = _d8;
											ct.tier = int.Parse (_d9);
											sr.items.Add (ct);
									}
									catch (Exception)
									{

										foreach(string _key in di.Keys)
										{
											Debug.LogError("key : "+_key+" - "+di[_key]);
										}
									}
								}
							}
				
					}
						// Rows are kept even when all their offers failed or none were present.
						_list0.Add (sr);
				}
				ShopDataManager.Instance.shopItems = _list0;
			}
			string val = Json.Serialize (ShopDataManager.Instance);
			ShopDataManager sdm1 = Json.Deserialize<ShopDataManager> (val);
			val = Json.Serialize (sdm1);
			sdm1 = Json.Deserialize<ShopDataManager> (t.text);
			val = Json.Serialize (sdm1);
		} catch (Exception ex) {
		
				// Values assigned before the failure stay on the singleton; only _load is rolled
				// back, so LoadJson can retry.
				Debug.LogError ("coins ex : " + ex);
				_load = false;
		}
	 
		
	}


}
