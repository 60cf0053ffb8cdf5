public enum ShopCellsPoolType
{
    Coins,
    Gems,
    Items
}
