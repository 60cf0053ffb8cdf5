[System.Serializable]
public class SlopeLocationData : BaseLocationData
{
}
