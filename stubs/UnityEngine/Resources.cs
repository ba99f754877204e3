// Stand-in for the Unity engine (not the real one): Resources.Load reads the Resources folder
// beside the build. An image gives a Texture2D, a .prefab file (a GameObjParser layout) a
// GameObject, any other file a TextAsset; a path may leave out the file's extension.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!File.Exists(file))
			{
				string dir = Path.GetDirectoryName(file);
				string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*") : new string[0];
				if (found.Length == 0)
				{
					return null;
				}
				file = found[0];
			}
			byte[] bytes = File.ReadAllBytes(file);
			switch (Path.GetExtension(file))
			{
				case ".png":
				case ".jpg":
					Texture2D tex = new Texture2D(1, 1);
					tex.LoadImage(bytes);
					return tex;
				case ".prefab":
					using (MemoryStream ms = new MemoryStream(bytes))
					{
						return GameObjParser.FromJson(MyJsonBinary.Read(ms) as MyJson.JsonNode_Object, null);
					}
				default:
					TextAsset text = new TextAsset();
					text.bytes = bytes;
					return text;
			}
		}

		public static T Load<T>(string path) where T : class
		{
			return Load(path) as T;
		}
	}

	public class TextAsset
	{
		public byte[] bytes;
	}
}
