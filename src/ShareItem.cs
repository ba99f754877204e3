/// <summary>
/// A record of ten fields, five text and five integer, copied one to one into a MyJson object node
/// and back, with each JSON key equal to the field name. Serialized writes every field.
/// Unserialized overwrites a field only when its key is present and not null, keeping the previous
/// value otherwise, so reusing an instance across partial objects mixes old and new values.
/// </summary>
public class ShareItem : VoBase
{
    public int id;

    public int apkid;

    /// <summary>
    /// ShareData uses this value as the dictionary key when it reads a list, so items within one
    /// list need distinct values.
    /// </summary>
    public int type;

    public string title;

    public string tips;

    public string icon;

    public string link;

    public int state;

    public int stype;

    public string jump;

    /// <summary>
    /// Integers go into number nodes and strings into string nodes. The key names here must match
    /// those read in Unserialized, or values will fail to round-trip without any error.
    /// </summary>
    public override MyJson.IJsonNode Serialized()
    {
        MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
        jsonNode_Object["id"] = new MyJson.JsonNode_ValueNumber(this.id);
        jsonNode_Object["apkid"] = new MyJson.JsonNode_ValueNumber(this.apkid);
        jsonNode_Object["type"] = new MyJson.JsonNode_ValueNumber(this.type);
        jsonNode_Object["title"] = new MyJson.JsonNode_ValueString(this.title);
        jsonNode_Object["tips"] = new MyJson.JsonNode_ValueString(this.tips);
        jsonNode_Object["icon"] = new MyJson.JsonNode_ValueString(this.icon);
        jsonNode_Object["link"] = new MyJson.JsonNode_ValueString(this.link);
        jsonNode_Object["state"] = new MyJson.JsonNode_ValueNumber(this.state);
        jsonNode_Object["stype"] = new MyJson.JsonNode_ValueNumber(this.stype);
        jsonNode_Object["jump"] = new MyJson.JsonNode_ValueString(this.jump);
        return jsonNode_Object;
    }

    public override void Unserialized(MyJson.IJsonNode json)
    {
        MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
        if (jsonNode_Object.ContainsKey("id") && !jsonNode_Object["id"].IsNull())
        {
            this.id = (int)(jsonNode_Object["id"] as MyJson.JsonNode_ValueNumber);
        }
        if (jsonNode_Object.ContainsKey("apkid") && !jsonNode_Object["apkid"].IsNull())
        {
            this.apkid = (int)(jsonNode_Object["apkid"] as MyJson.JsonNode_ValueNumber);
        }
        if (jsonNode_Object.ContainsKey("type") && !jsonNode_Object["type"].IsNull())
        {
            // This is read before the item is added to ShareData's dictionary. An item whose
            // "type" key is missing or null keeps 0 from a fresh instance and is stored under key
            // 0.
            this.type = (int)(jsonNode_Object["type"] as MyJson.JsonNode_ValueNumber);
        }
        if (jsonNode_Object.ContainsKey("title") && !jsonNode_Object["title"].IsNull())
        {
            this.title = (jsonNode_Object["title"] as MyJson.JsonNode_ValueString);
        }
        if (jsonNode_Object.ContainsKey("tips") && !jsonNode_Object["tips"].IsNull())
        {
            this.tips = (jsonNode_Object["tips"] as MyJson.JsonNode_ValueString);
        }
        if (jsonNode_Object.ContainsKey("icon") && !jsonNode_Object["icon"].IsNull())
        {
            this.icon = (jsonNode_Object["icon"] as MyJson.JsonNode_ValueString);
        }
        if (jsonNode_Object.ContainsKey("link") && !jsonNode_Object["link"].IsNull())
        {
            this.link = (jsonNode_Object["link"] as MyJson.JsonNode_ValueString);
        }
        if (jsonNode_Object.ContainsKey("state") && !jsonNode_Object["state"].IsNull())
        {
            this.state = (int)(jsonNode_Object["state"] as MyJson.JsonNode_ValueNumber);
        }
        if (jsonNode_Object.ContainsKey("stype") && !jsonNode_Object["stype"].IsNull())
        {
            this.stype = (int)(jsonNode_Object["stype"] as MyJson.JsonNode_ValueNumber);
        }
        if (jsonNode_Object.ContainsKey("jump") && !jsonNode_Object["jump"].IsNull())
        {
            this.jump = (jsonNode_Object["jump"] as MyJson.JsonNode_ValueString);
        }
    }
}
