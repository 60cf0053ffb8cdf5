public class BarDoubleLocationData : BaseLocationData
{
}
