[System.Serializable]
public class BarLocationData : BaseLocationData
{
}
