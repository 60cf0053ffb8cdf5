[System.Flags]
public enum Flags
{
	None = 0,
	Left = 1 << 0,
	Center = 1 << 1,
	Right = 1 << 2,
	AllFlags = Left | Center | Right
}
