// only imported (`using GA.PVESystem;`, `using GA.Subsystems.GameOutfits;`) by BuyGunPopup; no type of them is used
namespace GA.PVESystem
{
}
namespace GA.Subsystems.GameOutfits
{
}
