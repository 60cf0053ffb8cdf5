public class DestoyPartConfig
{
}
