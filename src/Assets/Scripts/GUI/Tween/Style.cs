public enum Style
{
	Once,
	Loop,
	PingPong
}
