// Stand-in for the delegates in namespace Facebook that the game's FacebookManager passes around, and for
// Facebook.MiniJSON (the SDK's own copy of MiniJSON's Json, which reads and writes as MiniJSON.Json does).
namespace Facebook
{
	public delegate void FacebookActionDelegate();

	public delegate void FacebookOnCompleteDelegate(bool value);

	public delegate void FacebookResultDelegate<T>(T result);
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return global::MiniJSON.Json.Deserialize(json);
		}

		public static string Serialize(object obj)
		{
			return global::MiniJSON.Json.Serialize(obj);
		}
	}
}
