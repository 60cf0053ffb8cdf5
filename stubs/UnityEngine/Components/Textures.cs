// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture, TextureFormat and Sprite: sizes and formats are kept;
// there are no pixels, as nothing is rendered or decoded.
namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, BGRA32 = 14, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34 }

	public class Texture : Object
	{
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public sealed class Texture2D : Texture
	{
		public TextureFormat format;

		Texture2D() : this(8, 8) { } // for a placeholder loaded from Resources
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width; h = height; this.format = format;
		}

		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		// The picture is not decoded: a PNG or JPEG gives its size; other data fails, as in Unity.
		public bool LoadImage(byte[] data)
		{
			int width = 0, height = 0;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			}
			else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 8 < data.Length; )
				{
					if (data[i] != 0xFF) break;
					byte marker = data[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = data[i + 5] << 8 | data[i + 6];
						width = data[i + 7] << 8 | data[i + 8];
						break;
					}
					i += 2 + (data[i + 2] << 8 | data[i + 3]);
				}
			}
			if (width <= 0 || height <= 0) return false;
			w = width; h = height;
			return true;
		}
	}

	public sealed class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;

		RenderTexture() : this(256, 256, 24) { } // for a placeholder loaded from Resources
		public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public float pixelsPerUnit = 100f;

		public Rect textureRect { get { return rect; } }

		// pivot is given normalized, as Unity takes it, and kept in pixels, as Unity reports it.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
	}
}
