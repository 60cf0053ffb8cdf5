/*
 * Extends the coins screen list with a double-coins cell fixed at index 0 and takes its shop items
 * from the shop manager's purchase list. UpdateGrid sizes that cell to full screen width and one
 * row high, and shows or hides it by availability before the base grid refresh runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusesControl : GUICoinsScreenController
{
    public GUIDoubleCoinsShopItem doubleCoinsCell;

    public override int GetCellsCount()
    {
        return base.GetCellsCount() + 1;
    }

    public override Transform CellForIndex(int index)
    {
        if (index == 0)
        {
            this.doubleCoinsCell.gameObject.SetActive(true);
            return this.doubleCoinsCell.transform;
        }

        // Every base cell moves down one slot, so index 3 here returns base cell 2.
        return base.CellForIndex(index - 1);
    }

    protected override void CollectShopItems()
    {
        this.shopItems.Clear();
        this.shopItems.AddRange(SingletonMonoBehaviour<ShopManager>.Instance.ItemsPurchases);
    }

    protected override void UpdateGrid()
    {
        this.doubleCoinsCell.InitShopInfo();
        this.doubleCoinsCell.Layouter.OccupiedPixels = new Rect(0f, 0f, ScreenDimentions.Width, this.scrollView.CellHeight);

        if (this.doubleCoinsCell.ShopItemInfo.Availible)
        {
            this.doubleCoinsCell.gameObject.SetActive(true);
        }
        else
        {
            this.doubleCoinsCell.gameObject.SetActive(false);
        }

        base.UpdateGrid();
    }
}
