/// <summary>
/// Formats a float as its integer part, truncating toward zero: 3.7 gives "3" and -3.7 gives "-3".
/// </summary>
public static class StringExtension
{
	public static string FloatToString(this float value)
	{
		return ((int)value).ToString();
	}
}
