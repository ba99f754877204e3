/// <summary>
/// Holds four integer fields and converts them to and from a MyJson object node whose keys match
/// the field names. Serialized always writes all four keys. Unserialized reads a key only when it
/// is present and not null, so a missing or null key leaves that field at its current value, which
/// is 0 on a fresh instance.
/// </summary>
public class Bonus : VoBase
{
    public int etype;
    public int id;
    public int val;
    public int ele;

    public override MyJson.IJsonNode Serialized()
    {
        MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
        jsonNode_Object["etype"] = new MyJson.JsonNode_ValueNumber(this.etype);
        jsonNode_Object["id"] = new MyJson.JsonNode_ValueNumber(this.id);
        jsonNode_Object["val"] = new MyJson.JsonNode_ValueNumber(this.val);
        jsonNode_Object["ele"] = new MyJson.JsonNode_ValueNumber(this.ele);
        return jsonNode_Object;
    }

    public override void Unserialized(MyJson.IJsonNode json)
    {
        MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
        if (jsonNode_Object.ContainsKey("etype") && !jsonNode_Object["etype"].IsNull())
        {
            // The number node becomes an int through the node type's own conversion operator,
            // because C# cannot cast a class reference to int any other way.
            this.etype = (int)(jsonNode_Object["etype"] as MyJson.JsonNode_ValueNumber);
        }
        if (jsonNode_Object.ContainsKey("id") && !jsonNode_Object["id"].IsNull())
        {
            this.id = (int)(jsonNode_Object["id"] as MyJson.JsonNode_ValueNumber);
        }
        if (jsonNode_Object.ContainsKey("val") && !jsonNode_Object["val"].IsNull())
        {
            this.val = (int)(jsonNode_Object["val"] as MyJson.JsonNode_ValueNumber);
        }
        if (jsonNode_Object.ContainsKey("ele") && !jsonNode_Object["ele"].IsNull())
        {
            this.ele = (int)(jsonNode_Object["ele"] as MyJson.JsonNode_ValueNumber);
        }
    }
}
