// Replacement for the outside NGUI JSON tool GameObjParser (not the original): builds a GameObject
// tree from a layout, {"name":..,"components":["UIAtlas",..],"children":[..]}; components are
// named by their type's full name.
using System;
using MyJson;
using UnityEngine;

public class GameObjParser
{
	public static GameObject FromJson(JsonNode_Object json, Transform parent)
	{
		GameObject go = new GameObject(json["name"] as JsonNode_ValueString);
		go.transform.parent = parent;
		if (json.ContainsKey("components"))
		{
			foreach (IJsonNode c in json["components"] as JsonNode_Array)
			{
				foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type type = asm.GetType(c as JsonNode_ValueString);
					if (type != null)
					{
						go.AddComponent(type);
						break;
					}
				}
			}
		}
		if (json.ContainsKey("children"))
		{
			foreach (IJsonNode child in json["children"] as JsonNode_Array)
			{
				FromJson(child as JsonNode_Object, go.transform);
			}
		}
		return go;
	}
}
