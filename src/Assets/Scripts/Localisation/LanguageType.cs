public enum LanguageType
{
    English,
    Chinese
}
