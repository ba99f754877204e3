using System.Collections.Generic;

/// <summary>
/// Carries a list of MatchTab records, each with an id, two texts and an icon number, and converts
/// them to and from MyJson. The list travels as a JSON array under the key "dict", and each record
/// travels as an object node. MatchTabInfo hands every element to MatchTab.Serialized and
/// MatchTab.Unserialized, so adding a field to MatchTab needs changes only in those two methods.
/// </summary>
public class MatchTabInfo : VoBase
{
    public List<MatchTab> dict;

    public override MyJson.IJsonNode Serialized()
    {
        MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
        if (this.dict != null)
        {
            MyJson.JsonNode_Array jsonNode_Array = new MyJson.JsonNode_Array();
            foreach (MatchTab current in this.dict)
            {
                // Null entries are kept as null markers, so the array length matches the list.
                jsonNode_Array.Add((current != null) ? current.Serialized() : this.jsonNull());
            }
            jsonNode_Object["dict"] = jsonNode_Array;
        }
        else
        {
            jsonNode_Object["dict"] = this.jsonNull();
        }
        return jsonNode_Object;
    }

    public override void Unserialized(MyJson.IJsonNode json)
    {
        MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
        if (jsonNode_Object.ContainsKey("dict") && !jsonNode_Object["dict"].IsNull())
        {
            MyJson.JsonNode_Array jsonNode_Array = jsonNode_Object["dict"] as MyJson.JsonNode_Array;
            // The list is rebuilt from scratch each time a non-null array is read.
            this.dict = new List<MatchTab>();
            for (int i = 0; i < jsonNode_Array.Count; i++)
            {
                // Null markers are skipped rather than stored, so a round trip drops them: a list
                // [a, null, b] is written as three elements and read back as [a, b].
                if (!jsonNode_Array[i].IsNull())
                {
                    MatchTab matchTab = new MatchTab();
                    matchTab.Unserialized(jsonNode_Array[i]);
                    this.dict.Add(matchTab);
                }
            }
        }
    }
}

public class MatchTab : VoBase
{
    public int id;

    public string info;

    public string tips;

    public int icon;

    public override MyJson.IJsonNode Serialized()
    {
        MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
        jsonNode_Object["id"] = new MyJson.JsonNode_ValueNumber(this.id);
        jsonNode_Object["info"] = new MyJson.JsonNode_ValueString(this.info);
        jsonNode_Object["tips"] = new MyJson.JsonNode_ValueString(this.tips);
        jsonNode_Object["icon"] = new MyJson.JsonNode_ValueNumber(this.icon);
        return jsonNode_Object;
    }

    /// <summary>
    /// Missing or null keys leave the matching field unchanged, so a partial object overwrites only
    /// the fields it names.
    /// </summary>
    public override void Unserialized(MyJson.IJsonNode json)
    {
        MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
        if (jsonNode_Object.ContainsKey("id") && !jsonNode_Object["id"].IsNull())
        {
            this.id = (int)(jsonNode_Object["id"] as MyJson.JsonNode_ValueNumber);
        }
        if (jsonNode_Object.ContainsKey("info") && !jsonNode_Object["info"].IsNull())
        {
            this.info = (jsonNode_Object["info"] as MyJson.JsonNode_ValueString);
        }
        if (jsonNode_Object.ContainsKey("tips") && !jsonNode_Object["tips"].IsNull())
        {
            this.tips = (jsonNode_Object["tips"] as MyJson.JsonNode_ValueString);
        }
        if (jsonNode_Object.ContainsKey("icon") && !jsonNode_Object["icon"].IsNull())
        {
            this.icon = (int)(jsonNode_Object["icon"] as MyJson.JsonNode_ValueNumber);
        }
    }
}
