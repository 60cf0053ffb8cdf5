[System.Serializable]
public class BannerLocationData : BaseLocationData
{
}
