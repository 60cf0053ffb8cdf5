public class SlowMotion
{
}
