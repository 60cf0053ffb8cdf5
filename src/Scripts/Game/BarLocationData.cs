public class BarLocationData : BaseLocationData
{
}
