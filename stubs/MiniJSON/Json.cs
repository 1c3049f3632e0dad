// Stand-in for MiniJSON: Deserialize hands on to System.Text.Json and gives what MiniJSON's callers
// cast to: Dictionary<string, object>, List<object>, long for whole numbers, double, string, bool
// and null.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON {
	public static class Json {
		public static object Deserialize(string json) {
			try {
				return convert(JsonDocument.Parse(json).RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		static object convert(JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => convert(p.Value));
			case JsonValueKind.Array: return e.EnumerateArray().Select(convert).ToList();
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}
	}
}
