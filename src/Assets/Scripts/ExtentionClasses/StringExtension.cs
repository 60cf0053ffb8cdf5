public static class StringExtension
{
	public static string FloatToString(float value)
	{
		return ((int)value).ToString();
	}
}
