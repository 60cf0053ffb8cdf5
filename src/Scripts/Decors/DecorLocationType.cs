public enum DecorLocationType
{
}
