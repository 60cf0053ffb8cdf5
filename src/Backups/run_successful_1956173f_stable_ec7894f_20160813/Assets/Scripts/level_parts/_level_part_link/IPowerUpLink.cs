public interface IPowerUpLink
{
}
