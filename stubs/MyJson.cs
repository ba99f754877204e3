// Replacement for the outside MyJson library (not the original): the JSON node tree that the value
// objects read and write, ToString writing JSON text, and MyJson.Parse handing on to System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MyJson
{
	public interface IJsonNode
	{
		bool IsNull();
	}

	public class JsonNode_Object : Dictionary<string, IJsonNode>, IJsonNode
	{
		public bool IsNull()
		{
			return false;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("{");
			foreach (KeyValuePair<string, IJsonNode> kv in this)
			{
				sb.Append(sb.Length > 1 ? "," : "").Append(new JsonNode_ValueString(kv.Key).ToString()).Append(':').Append(kv.Value);
			}
			return sb.Append('}').ToString();
		}
	}

	public class JsonNode_Array : List<IJsonNode>, IJsonNode
	{
		public bool IsNull()
		{
			return false;
		}

		public override string ToString()
		{
			return "[" + string.Join(",", this) + "]";
		}
	}

	public class JsonNode_ValueNumber : IJsonNode
	{
		private double value;
		private bool isNull;

		public JsonNode_ValueNumber()
		{
		}

		public JsonNode_ValueNumber(double value)
		{
			this.value = value;
		}

		public void SetNull()
		{
			isNull = true;
		}

		public bool IsNull()
		{
			return isNull;
		}

		public static implicit operator double(JsonNode_ValueNumber node)
		{
			return node.value;
		}

		public static implicit operator int(JsonNode_ValueNumber node)
		{
			return (int)node.value;
		}

		public override string ToString()
		{
			return isNull ? "null" : value.ToString("R", CultureInfo.InvariantCulture);
		}
	}

	public class JsonNode_ValueString : IJsonNode
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		private string value;

		public JsonNode_ValueString(string value)
		{
			this.value = value;
		}

		public bool IsNull()
		{
			return value == null;
		}

		/// <summary>
		/// A null node (e.g. a failed as-cast) gives a null string.
		/// </summary>
		public static implicit operator string(JsonNode_ValueString node)
		{
			return node == null ? null : node.value;
		}

		public override string ToString()
		{
			return JsonSerializer.Serialize(value, options);
		}
	}

	public class MyJson
	{
		public static IJsonNode Parse(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return FromElement(doc.RootElement);
			}
		}

		private static IJsonNode FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JsonNode_Object obj = new JsonNode_Object();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						obj[p.Name] = FromElement(p.Value);
					}
					return obj;
				case JsonValueKind.Array:
					JsonNode_Array array = new JsonNode_Array();
					foreach (JsonElement item in e.EnumerateArray())
					{
						array.Add(FromElement(item));
					}
					return array;
				case JsonValueKind.String:
					return new JsonNode_ValueString(e.GetString());
				case JsonValueKind.Number:
					return new JsonNode_ValueNumber(e.GetDouble());
				case JsonValueKind.True:
					return new JsonNode_ValueNumber(1);
				case JsonValueKind.False:
					return new JsonNode_ValueNumber(0);
				default:
					JsonNode_ValueNumber nul = new JsonNode_ValueNumber();
					nul.SetNull();
					return nul;
			}
		}
	}
}
