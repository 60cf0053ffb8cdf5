public enum DecorLocationType
{
	None,
	Undefined,
	Joint,
	Final,
	Lobby,
	Girl,
	Racks,
	Ditch
}
