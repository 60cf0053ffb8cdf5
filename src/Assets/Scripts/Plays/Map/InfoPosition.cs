public enum InfoPosition
{
	Left,
	Right,
	Up,
	Down
}
