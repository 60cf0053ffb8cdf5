public enum HeroModelType
{
}
