[System.Serializable]
public class BarDoubleLocationData : BaseLocationData
{
}
