// Replacement for the outside NGUI JSON tool AtlasMgr (not the original): builds an atlas from
// its JSON, {"sprites":[{"name":..,"x":..,"y":..,"width":..,"height":..}]}.
using MyJson;
using UnityEngine;

public class AtlasMgr
{
	public static UIAtlas UIAtlasFromJson(JsonNode_Object json, string name)
	{
		UIAtlas atlas = new GameObject(name).AddComponent<UIAtlas>();
		atlas.spriteMaterial = new Material();
		if (json.ContainsKey("sprites"))
		{
			foreach (IJsonNode node in json["sprites"] as JsonNode_Array)
			{
				JsonNode_Object s = node as JsonNode_Object;
				UISpriteData sprite = new UISpriteData();
				sprite.name = s["name"] as JsonNode_ValueString;
				sprite.x = (int)(s["x"] as JsonNode_ValueNumber);
				sprite.y = (int)(s["y"] as JsonNode_ValueNumber);
				sprite.width = (int)(s["width"] as JsonNode_ValueNumber);
				sprite.height = (int)(s["height"] as JsonNode_ValueNumber);
				atlas.spriteList.Add(sprite);
			}
		}
		return atlas;
	}
}
