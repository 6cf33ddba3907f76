// Stand-in for Facebook's MiniJSON (Facebook.MiniJSON.Json): real JSON, read into Dictionary<string, object>,
// List<object>, string, long, double, bool and null as MiniJSON does, and written back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Null when the text is not JSON.
		public static object Deserialize (string json)
		{
			if (json == null)
				return null;
			try {
				using (JsonDocument doc = JsonDocument.Parse (json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
					return Read (doc.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		static object Read (JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				var dict = new Dictionary<string, object> ();
				foreach (JsonProperty p in e.EnumerateObject ())
					dict [p.Name] = Read (p.Value);
				return dict;
			case JsonValueKind.Array:
				var list = new List<object> ();
				foreach (JsonElement item in e.EnumerateArray ())
					list.Add (Read (item));
				return list;
			case JsonValueKind.String:
				return e.GetString ();
			case JsonValueKind.Number:
				long l;
				// This stub reads a number as a long only when it has no '.', 'e' or 'E' and fits
				// in a long, so 1e5 or an integer beyond long's range becomes a double. MiniJSON
				// checks only for '.', so it does not give a double for those.
				if (e.GetRawText ().IndexOfAny (new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64 (out l))
					return l;
				return e.GetDouble ();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		public static string Serialize (object obj)
		{
			var sb = new StringBuilder ();
			Write (sb, obj);
			return sb.ToString ();
		}

		static void Write (StringBuilder sb, object v)
		{
			if (v == null) {
				sb.Append ("null");
			} else if (v is string || v is char) {
				sb.Append (JsonSerializer.Serialize (v.ToString ()));
			} else if (v is bool) {
				sb.Append ((bool)v ? "true" : "false");
			} else if (v is IDictionary) {
				sb.Append ('{');
				bool first = true;
				foreach (DictionaryEntry e in (IDictionary)v) {
					if (!first)
						sb.Append (',');
					first = false;
					Write (sb, e.Key.ToString ());
					sb.Append (':');
					Write (sb, e.Value);
				}
				sb.Append ('}');
			} else if (v is IList) {
				sb.Append ('[');
				bool first = true;
				foreach (object item in (IList)v) {
					if (!first)
						sb.Append (',');
					first = false;
					Write (sb, item);
				}
				sb.Append (']');
			} else if (v is float) {
				sb.Append (((float)v).ToString ("R", CultureInfo.InvariantCulture));
			} else if (v is double || v is decimal) {
				sb.Append (Convert.ToDouble (v).ToString ("R", CultureInfo.InvariantCulture));
			} else if (v is IConvertible && v.GetType ().IsPrimitive) {
				sb.Append (Convert.ToString (v, CultureInfo.InvariantCulture));
			} else {
				Write (sb, v.ToString ());
			}
		}
	}
}
