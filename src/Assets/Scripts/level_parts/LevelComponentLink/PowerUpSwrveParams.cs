public enum PowerUpSwrveParams
{
}
