// Stands in for the MiniJSON script (its static class Json with Serialize and Deserialize), an
// outside package that is not in the repository. This is a replacement written for this project:
// it hands the work on to System.Text.Json and gives back the same plain values that MiniJSON gives.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class Json {
	
	private static readonly JsonSerializerOptions options = new JsonSerializerOptions {
		Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
	};
	
	/// <summary>
	/// Parses a JSON string into plain values: Dictionary&lt;string, object&gt; for objects,
	/// List&lt;object&gt; for arrays, string, long for whole numbers, double for the others, bool
	/// and null. An empty, missing or malformed string gives null, as MiniJSON does.
	/// </summary>
	public static object Deserialize(string json) {
		if(string.IsNullOrWhiteSpace(json)) {
			return null;
		}
		
		try {
			using(JsonDocument document = JsonDocument.Parse(json)) {
				return ToPlain(document.RootElement);
			}
		} catch(JsonException) {
			return null;
		}
	}
	
	/// <summary>
	/// Writes dictionaries as objects (keys by their string form), lists and arrays as arrays,
	/// and strings, numbers, bools and null as themselves.
	/// </summary>
	public static string Serialize(object obj) {
		if(obj == null) {
			return "null";
		}
		return JsonSerializer.Serialize(obj, obj.GetType(), options);
	}
	
	private static object ToPlain(JsonElement element) {
		switch(element.ValueKind) {
		case JsonValueKind.Object:
			Dictionary<string, object> table = new Dictionary<string, object>();
			foreach(JsonProperty property in element.EnumerateObject()) {
				// A repeated key keeps its last value.
				table[property.Name] = ToPlain(property.Value);
			}
			return table;
		case JsonValueKind.Array:
			List<object> array = new List<object>();
			foreach(JsonElement item in element.EnumerateArray()) {
				array.Add(ToPlain(item));
			}
			return array;
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.Number:
			string raw = element.GetRawText();
			long whole;
			if(raw.IndexOfAny(new char[] {'.', 'e', 'E'}) == -1 && long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole)) {
				return whole;
			}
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
