public interface ISlowDownable
{
}
