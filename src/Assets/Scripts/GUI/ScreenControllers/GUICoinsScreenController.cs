/*
 * Drives a scrolling shop screen that lists purchasable items for one currency and can pull one
 * discounted item out into a separate featured slot. Show gathers the items from the shop manager,
 * binds a GUIShopItem cell to each one (taken from a shared pool or cloned from the prefab), and
 * then lays out the grid and the featured node. The scroll view then pulls cells through the
 * IScrollViewData methods, which skip unavailable items and the featured item. Hide hands every
 * cell back to the pool, either at once or after the delay, and turns the scroll view off.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GUICoinsScreenController : GUIControl, IScrollViewData
{
	public GUIScrollViewWithGrid scrollView;
	[SerializeField] private GUILayouter scrollLalyouter;
	[SerializeField] private GUIShopItem cellPrefab;
	[SerializeField] private InGameCurrencyType shopCurrencyType;

	[SerializeField] private ShopCellsPoolType poolType;

	/// <summary>
	/// Maps each shop item to its on-screen cell; entries are added in InitScrollView and removed
	/// when cells go back to the pool, so lookups elsewhere rely on InitScrollView having run
	/// first.
	/// </summary>
	protected Dictionary<ShopItem, GUIShopItem> guiRepresentation = new Dictionary<ShopItem, GUIShopItem>();
	protected List<ShopItem> shopItems = new List<ShopItem>();

	/// <summary>
	/// Set by CheckFavoriteItem; the scroll list leaves this item out because it is shown in the
	/// featured node instead.
	/// </summary>
	protected ShopItem featuredItem;

	public float feauturedContentLength = -1f;

	private TweenPosition featuredItemShowTween;


	public TweenPosition FeaturedItemShowTween
	{
		get
		{
			if (featuredItemShowTween == null && SingletonMonoBehaviour<ShopPoolsControl>.Instance.FeaturedItemNode != null)
			{
				featuredItemShowTween = SingletonMonoBehaviour<ShopPoolsControl>.Instance.FeaturedItemNode.GetComponent<TweenPosition>();
			}
			return featuredItemShowTween;
		}
	}

	public ShopItem FeaturedItem
	{
		get
		{
			return featuredItem;
		}
	}

	#region IScrollViewData implementation

	/// <summary>
	/// Returns the index-th cell among available, non-featured items, counting in list order.
	/// Example: for [A available, B featured, C unavailable, D available], index 0 gives A and
	/// index 1 gives D. An index past the end returns null. Throws if the item has no entry in
	/// guiRepresentation.
	/// </summary>
	public virtual Transform CellForIndex (int index)
	{
		int indexCounter = 0;
		for(int i = 0; i < shopItems.Count; i++)
		{
			ShopItem item = shopItems[i];
			if(item.Availible && item != featuredItem)
			{
				if(indexCounter == index)
				{
					guiRepresentation[item].gameObject.SetActive(true);
					guiRepresentation[item].UpdateData();

					if(guiRepresentation[item].Layouter != null)
					{
						// Sizes the cell's layouter to full screen width and one cell height
						// before it is shown.
						guiRepresentation[item].Layouter.OccupiedPixels = new Rect(0, 0,ScreenDimentions.Width, scrollView.CellHeight);
					}

					guiRepresentation[item].IsFeautured = false;
					return guiRepresentation[item].transform;
				}
				indexCounter++;
			}
		}
		return null;
	}

	/// <summary>
	/// Only hides the cell; it stays in guiRepresentation and is not returned to the shared pool
	/// here.
	/// </summary>
	public void ReturnCellToPool (Transform cell)
	{
		cell.gameObject.SetActive(false);
	}

	/// <summary>
	/// Uses the same filter as CellForIndex so that count and indices agree. If the list is still
	/// empty, it fills it lazily.
	/// </summary>
	public virtual int GetCellsCount ()
	{
		if(shopItems.Count == 0)
		{
			CollectShopItems();
		}

		int count = 0;
		foreach(ShopItem item in shopItems)
		{
			if(item.Availible && item != featuredItem)
			{
				count++;
			}
		}
		return count;
	}

	public int GetLockedCellIndex ()
	{
		return -1;
	}

	#endregion

	public override void Show(Action<GUIControl> onFinished, bool immediately = true, float delay = 0.0f, bool callInvokes = false)
	{
		base.Show (onFinished, immediately, delay, callInvokes);

		// Items must be collected before InitScrollView so that a cell can be bound to each one.
		CollectShopItems();
		InitScrollView();

		scrollView.gameObject.SetActive(true);

		// Runs the layout again now that the scroll view is active.
		UpdateGrid();

		if (FeaturedItemShowTween != null)
		{
			// Moves the featured node's slide-in tween to its end state, so the node appears
			// already in place.
			FeaturedItemShowTween.SetEndState(0f);
		}
	}

	public override void Hide(Action<GUIControl> onFinished, bool immediately =  true, float delay = 0.0f, bool callInvokes = false)
	{
		if(immediately)
		{
			ClearScrollWithCell();
		}else
		{
			// With a delay, the cells are cleared later through the scheduler, while the base hide
			// runs at once.
			SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay (this, () => {
				ClearScrollWithCell();
			}, delay);
		}
		

		if (FeaturedItemShowTween != null)
		{
			FeaturedItemShowTween.SetBeginState();
		}

		Profile.Instance.CurrencyChangeEventDelayed = false;
		base.Hide(onFinished, immediately, delay, callInvokes);
	}

	/// <summary>
	/// Fills shopItems from the coins or gems purchase list according to shopCurrencyType. Any
	/// other currency type leaves the list empty.
	/// </summary>
	protected virtual void CollectShopItems()
	{
		shopItems.Clear();

		if(shopCurrencyType == InGameCurrencyType.Coins)
		{
			foreach(StoreKitShopItem item in SingletonMonoBehaviour<ShopManager>.Instance.CoinsPurchases)
			{
				shopItems.Add(item);
			}
		}else if(shopCurrencyType == InGameCurrencyType.Gems)
		{
			foreach(StoreKitShopItem item in SingletonMonoBehaviour<ShopManager>.Instance.GemsPurchases)
			{
				shopItems.Add(item);
			}
		}
	}

	/// <summary>
	/// Makes this controller the scroll view's data source and creates cells only for items that
	/// have none yet. It asks the pool for a cell first and clones the prefab only if the pool
	/// returns none.
	/// </summary>
	protected virtual void InitScrollView()
	{
		scrollView.ScrollViewDataProvider = this;
		
		for (int i = 0; i < shopItems.Count; i++)
		{
			if(guiRepresentation.ContainsKey(shopItems[i])) continue;

			GUIShopItem cell = null;
			
			GameObject obj = SingletonMonoBehaviour<ShopPoolsControl>.Instance.GetCellForPoolID(poolType);
			
			if(obj != null)
			{
				cell = obj.GetComponent<GUIShopItem>();
			}
			
			if(cell == null) 
				cell = (GUIShopItem)Instantiate(cellPrefab);
			
			// Cells are placed under the prefab's parent with unit scale, so pooled and cloned
			// cells share the same hierarchy.
			cell.transform.parent = cellPrefab.transform.parent;
			cell.gameObject.SetActive(true);
			cell.ShopItemInfo = shopItems[i];
			cell.transform.localScale = Vector3.one;
			
			guiRepresentation.Add(shopItems[i], cell);
		}

		UpdateGrid();
		scrollView.ResetData (true);
	}

	protected virtual void CheckFavoriteItem()
	{
		// Scans every item, so the last available item with a discount wins. If no item qualifies,
		// the earlier value stays.
		foreach(ShopItem item in shopItems)
		{
			if(item.Availible && item.Discount > 0)
			{
				featuredItem = item;
			}
		}
	}
	
	/// <summary>
	/// Moves the featured cell into the featured node, or hides the node when there is no featured
	/// item, and then positions the scroll area.
	/// </summary>
	protected virtual void UpdateGrid()
	{
		CheckFavoriteItem();

		if(featuredItem != null && SingletonMonoBehaviour<ShopPoolsControl>.Instance.FeaturedItemNode != null)
		{
			SingletonMonoBehaviour<ShopPoolsControl>.Instance.FeaturedItemNode.SetActive(true);
			
			GUIShopItem cell = guiRepresentation[featuredItem];

			cell.transform.parent = SingletonMonoBehaviour<ShopPoolsControl>.Instance.FeaturedItemTransform;
			
			// Places the featured cell half a screen width to the left and 10 units nearer on z.
			cell.transform.localPosition = new Vector3(-ScreenDimentions.Width * 0.5f, 0, -10f);

		}else if(SingletonMonoBehaviour<ShopPoolsControl>.Instance.FeaturedItemNode != null)
		{
			SingletonMonoBehaviour<ShopPoolsControl>.Instance.FeaturedItemNode.SetActive(false);
		}
		
		scrollLalyouter.OccupiedPixels = new Rect(0, 0,ScreenDimentions.Width, scrollView.OccupiedScreenHeight );

		// Shifts the grid up by its occupied height minus half a cell. Example: with height 800
		// and cell 200, y becomes 700 and the scrollbar offset y becomes -100.
		scrollView.transform.localPosition = new Vector3(0, scrollView.OccupiedScreenHeight - scrollView.CellHeight*0.5f, 0);

		scrollView.Scrollbar.Offset = new Vector2(scrollView.Scrollbar.Offset.x, -scrollView.CellHeight * 0.5f);
	}

	private void ReturnAllCellsToPool()
	{
		foreach(ShopItem item in shopItems)
		{
			if(guiRepresentation.ContainsKey(item))
			{

				GUIShopItem cell = guiRepresentation[item];
				// The entry is removed before the cell returns to the pool, so the next
				// InitScrollView requests a fresh cell for it.
				guiRepresentation.Remove(item);
	
				SingletonMonoBehaviour<ShopPoolsControl>.Instance.ReturnCellToPool(poolType, cell.gameObject);
			}
		}
	}

	private void ClearScrollWithCell()
	{
		ReturnAllCellsToPool();
		
		if(SingletonMonoBehaviour<ShopPoolsControl>.Instance.FeaturedItemNode != null)
		{
			SingletonMonoBehaviour<ShopPoolsControl>.Instance.FeaturedItemNode.SetActive(false);
		}
		
		scrollView.gameObject.SetActive(false);
	}
}
