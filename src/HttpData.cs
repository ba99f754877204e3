/*
 * Fills a status code and a data string from a parsed JSON object; keys that are absent or hold
 * null leave their fields at their current values.
 */
using MyJson;

public class HttpData : VoBase
{
    public int status;
    public string data;

    public override void Unserialized(IJsonNode json)
    {
        JsonNode_Object js = json as JsonNode_Object;
        if (js.ContainsKey("status") && js["status"].IsNull() == false)
        {
            this.status = (int)(js["status"] as JsonNode_ValueNumber);
        }
        if (js.ContainsKey("data") && js["data"].IsNull() == false)
        {
            // The nested data object is kept as serialized JSON text.
            this.data = (js["data"] as JsonNode_Object).ToString();
        }
    }
}
