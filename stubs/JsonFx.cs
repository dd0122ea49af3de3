// Stand-in for JsonFx's JSON API (JsonFx.Json): JsonWriter and JsonReader, handing on to System.Text.Json.
using System;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, value.GetType());
		}
	}

	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return JsonSerializer.Deserialize<T>(value);
		}

		public static object Deserialize(string value, Type type)
		{
			return JsonSerializer.Deserialize(value, type);
		}
	}
}
