public enum ChunkCustomMask
{
}
