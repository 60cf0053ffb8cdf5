public enum NodeTypes
{
	Lobby,
	Girl,
	Army,
	Ditch,
	Racks
}
