using System.Collections.Generic;

/// <summary>
/// Holds two string-keyed tables of CongfigItem records, dict and dict_smallGame, and converts them
/// to and from MyJson objects whose property names are the table keys. Both tables take the same
/// path. Serialized turns each item into an object node through CongfigItem.Serialized, and
/// Unserialized builds fresh items and fills them through CongfigItem.Unserialized. A null table
/// becomes a null marker on output, and on input a table is left unchanged when its key is missing
/// or null.
/// </summary>
public class GameServerOther : VoBase
{
    public Dictionary<string, CongfigItem> dict;
    public Dictionary<string, CongfigItem> dict_smallGame;

    public override MyJson.IJsonNode Serialized()
    {
        MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
        // This node is attached only when dict is non-null; dict_smallGame gets its own node, so
        // the two tables never share one object.
        MyJson.JsonNode_Object dictJson = new MyJson.JsonNode_Object();
        MyJson.IJsonNode value;
        if (this.dict != null)
        {
            foreach (KeyValuePair<string, CongfigItem> current in this.dict)
            {
                // A null item becomes a null marker, so its key is still written.
                value = ((current.Value != null) ? current.Value.Serialized() : this.jsonNull());
                dictJson[current.Key] = value;
            }
            jsonNode_Object["dict"] = dictJson;
        }
        else
        {
            jsonNode_Object["dict"] = this.jsonNull();
        }
        if (this.dict_smallGame != null)
        {
           var smallGameJson = new MyJson.JsonNode_Object();
            foreach (KeyValuePair<string, CongfigItem> current in this.dict_smallGame)
            {
                value = ((current.Value != null) ? current.Value.Serialized() : this.jsonNull());
                smallGameJson[current.Key] = value;
            }
            jsonNode_Object["dict_smallGame"] = smallGameJson;
        }
        else
        {
            jsonNode_Object["dict_smallGame"] = this.jsonNull();
        }
        return jsonNode_Object;
    }

    public override void Unserialized(MyJson.IJsonNode json)
    {
        MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
        if (jsonNode_Object.ContainsKey("dict") && !jsonNode_Object["dict"].IsNull())
        {
            MyJson.JsonNode_Object dictJson = jsonNode_Object["dict"] as MyJson.JsonNode_Object;
            // Assigning a new dictionary discards every entry from an earlier read of this table.
            this.dict = new Dictionary<string, CongfigItem>();
            foreach (KeyValuePair<string, MyJson.IJsonNode> current in dictJson)
            {
                // Keys whose value is a null marker are dropped rather than stored as null, so a
                // table {"a": item, "b": null} reads back with only "a".
                if (!current.Value.IsNull())
                {
                    CongfigItem congfigItem = new CongfigItem();
                    congfigItem.Unserialized(current.Value as MyJson.JsonNode_Object);
                    this.dict[current.Key] = congfigItem;
                }
            }
        }
        if (jsonNode_Object.ContainsKey("dict_smallGame") && !jsonNode_Object["dict_smallGame"].IsNull())
        {
            MyJson.JsonNode_Object smallGameJson = jsonNode_Object["dict_smallGame"] as MyJson.JsonNode_Object;
            // dict_smallGame is rebuilt on its own, so a reply carrying only "dict" leaves the
            // small-game table as it was.
            this.dict_smallGame = new Dictionary<string, CongfigItem>();
            foreach (KeyValuePair<string, MyJson.IJsonNode> current in smallGameJson)
            {
                if (!current.Value.IsNull())
                {
                    CongfigItem congfigItem = new CongfigItem();
                    congfigItem.Unserialized(current.Value as MyJson.JsonNode_Object);
                    this.dict_smallGame[current.Key] = congfigItem;
                }
            }
        }
    }
}

/// <summary>
/// One table entry with an integer pnum and two strings, dll and pic; any field missing or null in
/// the input keeps its current value.
/// </summary>
public class CongfigItem : VoBase
{
    public int pnum;
    public string dll;
    public string pic;

    public override MyJson.IJsonNode Serialized()
    {
        MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
        jsonNode_Object["pnum"] = new MyJson.JsonNode_ValueNumber(this.pnum);
        jsonNode_Object["dll"] = new MyJson.JsonNode_ValueString(this.dll);
        jsonNode_Object["pic"] = new MyJson.JsonNode_ValueString(this.pic);
        return jsonNode_Object;
    }

    public override void Unserialized(MyJson.IJsonNode json)
    {
        MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
        if (jsonNode_Object.ContainsKey("pnum") && !jsonNode_Object["pnum"].IsNull())
        {
            this.pnum = (int)(jsonNode_Object["pnum"] as MyJson.JsonNode_ValueNumber);
        }
        if (jsonNode_Object.ContainsKey("dll") && !jsonNode_Object["dll"].IsNull())
        {
            this.dll = (jsonNode_Object["dll"] as MyJson.JsonNode_ValueString);
        }
        if (jsonNode_Object.ContainsKey("pic") && !jsonNode_Object["pic"].IsNull())
        {
            this.pic = (jsonNode_Object["pic"] as MyJson.JsonNode_ValueString);
        }
    }
}
