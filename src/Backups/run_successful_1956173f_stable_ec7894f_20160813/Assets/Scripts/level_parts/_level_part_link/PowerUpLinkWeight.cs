public class PowerUpLinkWeight
{
}
