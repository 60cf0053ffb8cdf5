public enum VideoRequestFrom
{
	Offer,
	MapVideo
}
