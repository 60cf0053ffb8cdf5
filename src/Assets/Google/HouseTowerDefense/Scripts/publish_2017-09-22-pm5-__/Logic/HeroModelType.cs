public enum HeroModelType
{
    Doll,
    Gift,
    PhotoWall,
    Pack
}
