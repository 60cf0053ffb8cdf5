public class CombinedChunksBlockData
{
}
