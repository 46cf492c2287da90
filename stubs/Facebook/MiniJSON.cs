// Stand-in for the Facebook SDK's Facebook.MiniJSON, written for this game's scripts (reads with System.Text.Json).
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Objects become Dictionary<string,object>, arrays List<object>, numbers long or double; bad text gives null.
		public static object Deserialize(string json)
		{
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) {
					return Convert(doc.RootElement);
				}
			} catch (JsonException) {
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> d = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) {
					d[p.Name] = Convert(p.Value);
				}
				return d;
			case JsonValueKind.Array:
				List<object> l = new List<object>();
				foreach (JsonElement x in e.EnumerateArray()) {
					l.Add(Convert(x));
				}
				return l;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number:
				long n;
				return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}
	}
}
