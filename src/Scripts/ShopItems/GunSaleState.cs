public enum GunSaleState
{
    NoneSale,
    SimpleSale,
    SuperSale
}
