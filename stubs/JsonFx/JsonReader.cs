// Stand-in for the JsonFx library: JsonReader.Deserialize, with the parsing done by System.Text.Json.
// Objects become Dictionary<string, object>, arrays object[], numbers int (whole and in range), long or
// double, and strings, bools and null stay as they are.
using System.Collections.Generic;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static object Deserialize(string json)
		{
			if (string.IsNullOrWhiteSpace(json))
				return null;
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Convert(doc.RootElement);
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject())
					dict[p.Name] = Convert(p.Value);
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(Convert(item));
				return list.ToArray();
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				int i;
				long l;
				if (e.TryGetInt32(out i))
					return i;
				if (e.TryGetInt64(out l))
					return l;
				double d = e.GetDouble();
				if (d == System.Math.Floor(d) && d >= int.MinValue && d <= int.MaxValue)
					return (int)d;
				return d;
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}
}
