public class MovementAccelerator
{
}
