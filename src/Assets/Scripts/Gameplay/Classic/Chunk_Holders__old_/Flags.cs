public enum Flags
{
}
