// Stand-in for the Unity engine (not the real one): textures kept as pixel arrays with Unity's
// rows from the bottom; LoadImage decodes PNG and JPEG through SkiaSharp. The screen that
// ReadPixels reads is blank (black), as nothing is rendered.
using System.Collections.Generic;
using SkiaSharp;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		RGB565 = 7
	}

	/// <summary>
	/// The base of the engine's objects. Destroy frees what the engine holds outside the managed
	/// heap; the stand-in holds nothing there, so the collector takes the object.
	/// </summary>
	public class Object
	{
		public static void Destroy(Object obj)
		{
		}
	}

	public class Texture2D : Object
	{
		private Color[] pixels;
		public int width;
		public int height;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public bool LoadImage(byte[] data)
		{
			using (SKBitmap bmp = SKBitmap.Decode(data))
			{
				if (bmp == null)
				{
					return false;
				}
				width = bmp.Width;
				height = bmp.Height;
				pixels = new Color[width * height];
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						SKColor c = bmp.GetPixel(x, height - 1 - y);
						pixels[y * width + x] = new Color32(c.Red, c.Green, c.Blue, c.Alpha);
					}
				}
			}
			return true;
		}

		public void Apply()
		{
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
				}
			}
		}

		public void SetPixels32(Color32[] colors)
		{
			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = colors[i];
			}
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int j = 0; j < (int)source.height; j++)
			{
				for (int i = 0; i < (int)source.width; i++)
				{
					pixels[(destY + j) * width + destX + i] = new Color(0, 0, 0, 1);
				}
			}
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class Material
	{
		private Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

		public void SetTexture(string name, Texture2D value)
		{
			textures[name] = value;
		}

		public Texture2D GetTexture(string name)
		{
			Texture2D value;
			textures.TryGetValue(name, out value);
			return value;
		}
	}
}
