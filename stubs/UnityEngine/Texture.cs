// Stand-in for Unity's Texture, Texture2D and Material (with the TextureFormat, FilterMode and
// TextureWrapMode enums). Textures keep real pixels in memory; there is no renderer, so ReadPixels
// (a copy of the screen) fills blank pixels.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24,
		RGBA32
	}

	public enum FilterMode
	{
		Point,
		Bilinear
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	/// <summary>
	/// Base of the textures: size and sampling settings.
	/// </summary>
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
	}

	/// <summary>
	/// A texture whose pixels are kept as colours, row by row from the bottom left.
	/// </summary>
	public class Texture2D : Texture
	{
		readonly Color[] pixels;
		readonly TextureFormat format;

		/// <summary>
		/// An RGBA32 texture; every pixel starts transparent black.
		/// </summary>
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			if (width < 1 || height < 1)
			{
				throw new ArgumentException("Texture2D: width and height must be at least 1");
			}

			this.width = width;
			this.height = height;
			format = textureFormat;
			pixels = new Color[width * height];
			Color blank = new Color(0f, 0f, 0f, HasAlpha ? 0f : 1f);
			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = blank;
			}
		}

		bool HasAlpha
		{
			get { return format != TextureFormat.RGB24; }
		}

		/// <summary>
		/// Coordinates outside the texture clamp or repeat after wrapMode.
		/// </summary>
		public Color GetPixel(int x, int y)
		{
			return pixels[Wrap(y, height) * width + Wrap(x, width)];
		}

		/// <summary>
		/// Outside the texture nothing is written. A format without alpha stores alpha 1.
		/// </summary>
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height)
			{
				return;
			}

			if (!HasAlpha)
			{
				color.a = 1f;
			}

			pixels[y * width + x] = color;
		}

		/// <summary>
		/// Uploads the pixels to the graphics card in the engine; here the pixels are already current.
		/// </summary>
		public void Apply()
		{
		}

		/// <summary>
		/// Copies a screen rectangle to (destX, destY); with no renderer the screen is opaque black.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width;
			int h = (int)source.height;
			Color black = new Color(0f, 0f, 0f, 1f);
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					SetPixel(destX + x, destY + y, black);
				}
			}
		}

		int Wrap(int value, int size)
		{
			if (wrapMode == TextureWrapMode.Repeat)
			{
				return ((value % size) + size) % size;
			}

			return Math.Clamp(value, 0, size - 1);
		}
	}

	/// <summary>
	/// A material: a main colour and named textures such as "_MainTex".
	/// </summary>
	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Color color = new Color(1f, 1f, 1f, 1f);

		public Material()
		{
		}

		/// <summary>
		/// Null when the texture was never set.
		/// </summary>
		public Texture GetTexture(string name)
		{
			Texture texture;
			return textures.TryGetValue(name, out texture) ? texture : null;
		}

		public void SetTexture(string name, Texture value)
		{
			textures[name] = value;
		}
	}
}
