// Replacement for the outside JPGEncoder (not the original): encodes Unity-ordered pixels (rows
// from the bottom) as JPEG through SkiaSharp.
using SkiaSharp;
using UnityEngine;

public class JPGEncoder
{
	private Color[] pixels;
	private int width;
	private int height;
	private float quality;
	private byte[] bytes;
	public bool isDone;

	public JPGEncoder(Color[] pixels, int width, int height, float quality)
	{
		this.pixels = pixels;
		this.width = width;
		this.height = height;
		this.quality = quality;
	}

	public void doEncoding()
	{
		using (SKBitmap bmp = new SKBitmap(width, height))
		{
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[(height - 1 - y) * width + x];
					bmp.SetPixel(x, y, new SKColor((byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), 255));
				}
			}
			bytes = bmp.Encode(SKEncodedImageFormat.Jpeg, (int)quality).ToArray();
		}
		isDone = true;
	}

	public byte[] GetBytes()
	{
		return bytes;
	}
}
