public class BaseLocationData
{
}
