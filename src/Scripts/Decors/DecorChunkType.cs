public enum DecorChunkType
{
}
