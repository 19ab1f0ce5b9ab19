// Stand-in for MiniJSON (a small JSON script of the original project, not among these sources): parsing is handed
// on to System.Text.Json; the trees are MiniJSON's (Dictionary<string,object>, List<object>, long, double, string, bool, null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		static readonly JsonDocumentOptions Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		// Malformed JSON gives null, as MiniJSON does.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json.TrimStart('\uFEFF'), Options)) return Convert(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement x in e.EnumerateArray()) l.Add(Convert(x));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long n;
					// A number with no '.', 'e' or 'E' that fits a long becomes a long, and any
					// other number a double. So "1e5" gives 100000.0 and an integer beyond the
					// long range gives a double, whereas MiniJSON reads every number without '.'
					// as a long and gives 0 for these.
					if (e.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out n)) return n;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		// Compact JSON of such trees (any IDictionary / IList, strings, bools, numbers; other values as their string).
		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object v)
		{
			if (v == null) sb.Append("null");
			else if (v is string || v is char) WriteString(sb, v.ToString());
			else if (v is bool) sb.Append((bool)v ? "true" : "false");
			else if (v is IDictionary)
			{
				IDictionary d = (IDictionary)v;
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry x in d)
				{
					if (!first) sb.Append(',');
					first = false;
					WriteString(sb, x.Key.ToString());
					sb.Append(':');
					Write(sb, x.Value);
				}
				sb.Append('}');
			}
			else if (v is IList)
			{
				sb.Append('[');
				bool first = true;
				foreach (object x in (IList)v)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, x);
				}
				sb.Append(']');
			}
			else if (v is float) sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
			else if (v is int || v is uint || v is long || v is sbyte || v is byte || v is short || v is ushort || v is ulong)
				sb.Append(System.Convert.ToString(v, CultureInfo.InvariantCulture));
			else if (v is double || v is decimal) sb.Append(System.Convert.ToDouble(v).ToString("R", CultureInfo.InvariantCulture));
			else WriteString(sb, v.ToString());
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c >= 32 && c <= 126) sb.Append(c);
						else sb.Append("\\u").Append(((int)c).ToString("x4"));
						break;
				}
			}
			sb.Append('"');
		}
	}
}
