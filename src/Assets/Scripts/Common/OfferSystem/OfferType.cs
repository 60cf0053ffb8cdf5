public enum OfferType
{
	Advertisement,
	Gift,
	LikeApp,
	FacebookInvite,
	FacebookLogin,
	DoubleCoins,
	OutfitTest,
	OutfitBuy,
	OutfitSupperBuy
}
