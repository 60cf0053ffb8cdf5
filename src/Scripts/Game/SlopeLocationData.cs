public class SlopeLocationData : BaseLocationData
{
}
