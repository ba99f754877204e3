/// <summary>
/// Base for the data classes: it provides virtual conversions that do nothing, a string overload
/// that parses non-empty text with MyJson.Parse and forwards the node, and jsonNull, which builds a
/// number node flagged null.
/// </summary>
public class VoBase
{
	public virtual MyJson.IJsonNode Serialized()
	{
		return null;
	}

	public virtual void Unserialized(MyJson.IJsonNode json)
	{
	}

	public void Unserialized(string json)
	{
		if (json != string.Empty)
		{
			this.Unserialized(MyJson.MyJson.Parse(json));
		}
	}

	protected MyJson.JsonNode_ValueNumber jsonNull()
	{
		MyJson.JsonNode_ValueNumber jsonNode_ValueNumber = new MyJson.JsonNode_ValueNumber();
		jsonNode_ValueNumber.SetNull();
		return jsonNode_ValueNumber;
	}
}
