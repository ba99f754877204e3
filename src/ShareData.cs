using System.Collections.Generic;

/// <summary>
/// Keeps ShareItem records in a dictionary keyed by each item's type, and converts it to and from a
/// MyJson array under the key "list".
/// </summary>
public class ShareData : VoBase
{
    public Dictionary<int, ShareItem> list;

    public override MyJson.IJsonNode Serialized()
    {
        MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
        if (this.list != null)
        {
            MyJson.JsonNode_Array jsonNode_Array = new MyJson.JsonNode_Array();
            // Only the values are written, not the dictionary keys, so reading relies on each
            // item's type to rebuild them.
            foreach (ShareItem current in this.list.Values)
            {
                jsonNode_Array.Add((current != null) ? current.Serialized() : this.jsonNull());
            }
            jsonNode_Object["list"] = jsonNode_Array;
        }
        else
        {
            jsonNode_Object["list"] = this.jsonNull();
        }
        return jsonNode_Object;
    }

    public override void Unserialized(MyJson.IJsonNode json)
    {
        MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
        if (jsonNode_Object.ContainsKey("list") && !jsonNode_Object["list"].IsNull())
        {
            MyJson.JsonNode_Array jsonNode_Array = jsonNode_Object["list"] as MyJson.JsonNode_Array;
            this.list = new Dictionary<int, ShareItem>();
            foreach (MyJson.IJsonNode current in jsonNode_Array)
            {
                if (!current.IsNull())
                {
                    ShareItem shareItem = new ShareItem();
                    shareItem.Unserialized(current as MyJson.JsonNode_Object);
                    // Dictionary.Add throws ArgumentException when two array elements carry the
                    // same type. Null elements are skipped and leave no entry.
                    this.list.Add(shareItem.type, shareItem);
                }
            }
        }
    }
}
