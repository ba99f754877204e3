// Stand-in for the NGUI plug-in (not the real one): the atlas component and SetLayer.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UISpriteData
{
	public string name;
	public int x;
	public int y;
	public int width;
	public int height;
}

public class NGUITools
{
	/// <summary>
	/// Sets the layer of the object and of every object under it.
	/// </summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform.children)
		{
			SetLayer(child.gameObject, layer);
		}
	}
}
