public class OrdinaryChunksBlock
{
}
