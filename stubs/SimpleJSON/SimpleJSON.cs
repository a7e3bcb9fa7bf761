// Stand-in for SimpleJSON: a JSON node tree; parsing is handed to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// An object, an array, a value (string or raw number/bool text), or nothing (JSON null or a
	/// missing key). A missing key reads as a node that == null; setting it adds it to its parent.
	/// </summary>
	public class JsonNode : IEnumerable<KeyValuePair<string, JsonNode>>
	{
		internal Dictionary<string, JsonNode> obj;
		internal List<JsonNode> arr;
		internal string val;
		internal bool isString;
		JsonNode lazyParent;
		string lazyKey;

		public static JsonNode Parse(string text) { return JsonParser.Parse(text); }

		public JsonNode this[string key]
		{
			get
			{
				JsonNode n;
				if (obj != null && obj.TryGetValue(key, out n)) return n;
				return new JsonNode { lazyParent = this, lazyKey = key };
			}
			set
			{
				if (obj == null) { obj = new Dictionary<string, JsonNode>(); Attach(); }
				obj[key] = value ?? Null();
			}
		}

		public JsonNode this[int index]
		{
			get
			{
				List<JsonNode> list = arr ?? (obj != null ? obj.Values.ToList() : new List<JsonNode>());
				return index >= 0 && index < list.Count ? list[index] : new JsonNode();
			}
		}

		public int Count { get { return obj != null ? obj.Count : arr != null ? arr.Count : 0; } }

		public IEnumerable<JsonNode> Children { get { return arr ?? (obj != null ? (IEnumerable<JsonNode>)obj.Values : new JsonNode[0]); } }

		public int AsInt { get { int v; int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out v); return v; } set { SetValue(value.ToString(CultureInfo.InvariantCulture)); } }
		public long AsLong { get { long v; long.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out v); return v; } set { SetValue(value.ToString(CultureInfo.InvariantCulture)); } }
		public float AsFloat { get { float v; float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out v); return v; } set { SetValue(value.ToString("R", CultureInfo.InvariantCulture)); } }
		public bool AsBool
		{
			// Text that is not true or false reads as a number here, so "0" is false. SimpleJSON
			// gives true for any non-empty text.
			get { bool v; return bool.TryParse(val, out v) ? v : AsFloat != 0f; }
			set { SetValue(value ? "true" : "false"); }
		}

		void SetValue(string raw)
		{
			val = raw;
			isString = false;
			Attach();
		}

		void Attach()
		{
			if (ReferenceEquals(lazyParent, null)) return;
			lazyParent[lazyKey] = this;
			lazyParent = null;
		}

		internal static JsonNode Null() { return new JsonNode { val = "null" }; }

		bool IsNull { get { return obj == null && arr == null && (val == null || (!isString && val == "null")); } }

		public static implicit operator JsonNode(string s) { return s == null ? Null() : new JsonNode { val = s, isString = true }; }

		public static explicit operator string(JsonNode n) { return n == null ? null : n.val; }

		public static bool operator ==(JsonNode a, object b)
		{
			if (ReferenceEquals(a, b)) return true;
			return b == null && (ReferenceEquals(a, null) || a.IsNull);
		}

		public static bool operator !=(JsonNode a, object b) { return !(a == b); }

		public override bool Equals(object o) { return this == o; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public IEnumerator<KeyValuePair<string, JsonNode>> GetEnumerator()
		{
			return obj != null ? obj.GetEnumerator() : Children.Select(c => new KeyValuePair<string, JsonNode>(null, c)).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		/// <summary>JSON text; a missing key gives "".</summary>
		public override string ToString()
		{
			if (obj == null && arr == null && val == null) return "";
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		void Write(StringBuilder sb)
		{
			if (obj != null)
			{
				sb.Append('{');
				int i = 0;
				foreach (KeyValuePair<string, JsonNode> kv in obj)
				{
					if (i++ > 0) sb.Append(',');
					Quote(sb, kv.Key);
					sb.Append(':');
					kv.Value.Write(sb);
				}
				sb.Append('}');
			}
			else if (arr != null)
			{
				sb.Append('[');
				for (int i = 0; i < arr.Count; i++)
				{
					if (i > 0) sb.Append(',');
					arr[i].Write(sb);
				}
				sb.Append(']');
			}
			else if (val == null) sb.Append("null");
			else if (isString) Quote(sb, val);
			else sb.Append(val);
		}

		static void Quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				if (c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
				else sb.Append(c);
			}
			sb.Append('"');
		}
	}

	public class JsonObject : JsonNode
	{
		public JsonObject() { obj = new Dictionary<string, JsonNode>(); }
	}

	public static class JsonParser
	{
		/// <summary>Throws JsonException on text that is not JSON.</summary>
		public static JsonNode Parse(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
			{
				return From(doc.RootElement);
			}
		}

		static JsonNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JsonObject o = new JsonObject();
					foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = From(p.Value);
					return o;
				case JsonValueKind.Array:
					JsonNode a = new JsonNode { arr = new List<JsonNode>() };
					foreach (JsonElement c in e.EnumerateArray()) a.arr.Add(From(c));
					return a;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Null: return JsonNode.Null();
				default: return new JsonNode { val = e.GetRawText() };
			}
		}
	}
}
