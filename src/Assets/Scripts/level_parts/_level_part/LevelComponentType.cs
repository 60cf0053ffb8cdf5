public enum LevelComponentType
{
}
