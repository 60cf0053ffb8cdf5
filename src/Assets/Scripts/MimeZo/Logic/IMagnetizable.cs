public interface IMagnetizable
{
}
