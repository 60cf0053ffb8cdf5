public interface ICollisionHandler
{
}
