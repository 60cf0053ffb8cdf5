public enum InsertADFrom
{
	MapUI,
	GameoverUI
}
