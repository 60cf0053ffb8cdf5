public class DecorChunksBlock
{
}
