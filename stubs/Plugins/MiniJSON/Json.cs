// Stand-in for MiniJSON (Calvin Rien's Json class, in the game's version that also reads and writes typed objects with
// Deserialize<T>). The parsing and writing are handed on to System.Text.Json.
// Deserialize gives MiniJSON's tree: Dictionary<string, object>, List<object>, long (whole numbers), double, bool,
// string and null; it gives null for text that isn't JSON. Deserialize<T> fills a T (its public fields and read-write
// properties; `object` values as in the tree); default(T) for text that isn't JSON. Serialize writes numbers, strings,
// bools, null, dictionaries (keys as text), lists and objects (the same members), enums by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace MiniJSON
{
	public static class Json
	{
		static readonly JsonSerializerOptions options = CreateOptions();

		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return ToTree(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static T Deserialize<T>(string json)
		{
			if (json == null)
			{
				return default(T);
			}
			try
			{
				return JsonSerializer.Deserialize<T>(json, options);
			}
			catch (JsonException)
			{
				return default(T);
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), options);
		}

		static object ToTree(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> table = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						table[property.Name] = ToTree(property.Value);
					}
					return table;
				case JsonValueKind.Array:
					List<object> array = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						array.Add(ToTree(item));
					}
					return array;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long whole;
					return element.TryGetInt64(out whole) ? (object)whole : element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		static JsonSerializerOptions CreateOptions()
		{
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(KeepFieldsAndReadWriteProperties);
			JsonSerializerOptions result = new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = resolver, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			result.Converters.Add(new JsonStringEnumConverter());
			result.Converters.Add(new TreeConverter());
			return result;
		}

		static void KeepFieldsAndReadWriteProperties(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object)
			{
				return;
			}
			for (int i = info.Properties.Count - 1; i >= 0; i--)
			{
				PropertyInfo property = info.Properties[i].AttributeProvider as PropertyInfo;
				if (property != null && (property.GetSetMethod() == null || property.GetGetMethod() == null))
				{
					info.Properties.RemoveAt(i);
				}
			}
		}

		// `object` values: read as MiniJSON's tree, written by their own type
		class TreeConverter : JsonConverter<object>
		{
			public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
			{
				using (JsonDocument document = JsonDocument.ParseValue(ref reader))
				{
					return ToTree(document.RootElement);
				}
			}

			public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
			{
				if (value.GetType() == typeof(object))
				{
					writer.WriteStartObject();
					writer.WriteEndObject();
					return;
				}
				JsonSerializer.Serialize(writer, value, value.GetType(), options);
			}
		}
	}
}
