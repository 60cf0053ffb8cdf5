public class BannerLocationData : BaseLocationData
{
}
