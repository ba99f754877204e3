using System.Collections.Generic;

/// <summary>
/// Wraps one string-to-string table and round-trips it through MyJson under the key "dict", in the
/// same way as LangPack but without the language name. A null table is written as a null marker. On
/// reading, a missing or null "dict" leaves the current table untouched, while a present one
/// replaces it with a new dictionary.
/// </summary>
public class LoadingTips : VoBase
{
	public Dictionary<string, string> dict;

	public override MyJson.IJsonNode Serialized()
	{
		MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
		if (this.dict != null)
		{
			MyJson.JsonNode_Object dictJson = new MyJson.JsonNode_Object();
			foreach (KeyValuePair<string, string> current in this.dict)
			{
				dictJson[current.Key] = new MyJson.JsonNode_ValueString(current.Value);
			}
			jsonNode_Object["dict"] = dictJson;
		}
		else
		{
			jsonNode_Object["dict"] = jsonNull();
		}
		return jsonNode_Object;
	}

	public override void Unserialized(MyJson.IJsonNode json)
	{
		MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
		if (jsonNode_Object.ContainsKey("dict") && !jsonNode_Object["dict"].IsNull())
		{
			MyJson.JsonNode_Object dictJson = jsonNode_Object["dict"] as MyJson.JsonNode_Object;
			dict = new Dictionary<string, string>();
			foreach (KeyValuePair<string, MyJson.IJsonNode> current in dictJson)
			{
				dict[current.Key] = (current.Value as MyJson.JsonNode_ValueString);
			}
		}
	}
}
