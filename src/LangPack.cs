using System.Collections.Generic;

/// <summary>
/// Holds a language name and a string-to-string table, round-trips both through MyJson, and answers
/// lookups by key, falling back to the key itself as the text.
/// </summary>
public class LangPack : VoBase
{
    public string lang;

    public Dictionary<string, string> dict;

    public override MyJson.IJsonNode Serialized()
    {
        MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
        jsonNode_Object["lang"] = new MyJson.JsonNode_ValueString(this.lang);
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
            // A null table is written as a null marker rather than left out, and Unserialized
            // treats that marker like a missing key, leaving dict as it was.
            jsonNode_Object["dict"] = this.jsonNull();
        }
        return jsonNode_Object;
    }

    public override void Unserialized(MyJson.IJsonNode json)
    {
        MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
        if (jsonNode_Object.ContainsKey("lang") && !jsonNode_Object["lang"].IsNull())
        {
            this.lang = (jsonNode_Object["lang"] as MyJson.JsonNode_ValueString);
        }
        if (jsonNode_Object.ContainsKey("dict") && !jsonNode_Object["dict"].IsNull())
        {
            MyJson.JsonNode_Object dictJson = jsonNode_Object["dict"] as MyJson.JsonNode_Object;
            // A fresh dictionary replaces any earlier one, so entries from a previous load do not
            // survive a reload that contains "dict".
            this.dict = new Dictionary<string, string>();
            foreach (KeyValuePair<string, MyJson.IJsonNode> current in dictJson)
            {
                this.dict[current.Key] = (current.Value as MyJson.JsonNode_ValueString);
            }
        }
    }

    public string GetString( string key)
    {
        // Starting from the key means a missing entry or a null table returns the key text itself:
        // with {"ok": "OK"}, GetString("ok") gives "OK" and GetString("cancel") gives "cancel".
        string result = key;
        if (this.dict != null && this.dict.ContainsKey(key))
        {
            result = this.dict[key];
        }
        return result;
    }
}
