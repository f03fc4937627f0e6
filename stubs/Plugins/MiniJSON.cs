// Stand-in for the MiniJSON parser: Json.Deserialize hands on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON {
	public static class Json {
		/// <summary>Gives Dictionary&lt;string,object&gt;, List&lt;object&gt;, string, long, double, bool or null; null on invalid JSON.</summary>
		public static object Deserialize(string json) {
			if (json == null) return null;
			try {
				using (JsonDocument document = JsonDocument.Parse(json)) {
					return Convert(document.RootElement);
				}
			}
			catch (JsonException) {
				return null;
			}
		}

		static object Convert(JsonElement element) {
			switch (element.ValueKind) {
				case JsonValueKind.Object:
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dictionary[property.Name] = Convert(property.Value);
					return dictionary;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(Convert(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long integer;
					if (element.TryGetInt64(out integer)) return integer;
					return element.GetDouble();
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
