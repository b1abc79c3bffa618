// Stand-in for the JSON encode/decode helper: ArrayList and Hashtable over Newtonsoft.Json.
using System;
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSON {
	public static string JsonEncode(object json) {
		return JsonConvert.SerializeObject(json);
	}

	/// <summary>
	/// Arrays become ArrayList, objects Hashtable, whole numbers int (long when too big), other
	/// numbers double. On bad input success is false and the result null.
	/// </summary>
	public static object JsonDecode(string json, ref bool success) {
		try {
			using (JsonTextReader reader = new JsonTextReader(new StringReader(json ?? string.Empty))) {
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Double;
				object value = ToPlain(JToken.ReadFrom(reader));
				success = true;
				return value;
			}
		} catch (JsonException) {
			success = false;
			return null;
		}
	}

	private static object ToPlain(JToken token) {
		switch (token.Type) {
		case JTokenType.Array:
			ArrayList list = new ArrayList();
			foreach (JToken item in token) {
				list.Add(ToPlain(item));
			}
			return list;
		case JTokenType.Object:
			Hashtable table = new Hashtable();
			foreach (JProperty property in ((JObject)token).Properties()) {
				table[property.Name] = ToPlain(property.Value);
			}
			return table;
		case JTokenType.Integer:
			object number = ((JValue)token).Value;
			if (number is long) {
				long whole = (long)number;
				return whole >= int.MinValue && whole <= int.MaxValue ? (object)(int)whole : whole;
			}
			return Convert.ToDouble(number);
		case JTokenType.Null:
		case JTokenType.Undefined:
			return null;
		default:
			return ((JValue)token).Value;
		}
	}
}
