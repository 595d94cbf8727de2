// Stand-in of the Unity engine: Texture, Texture2D (pixels kept in memory), RenderTexture, Sprite, ImageConversion (PNG).
using System;
using System.IO;
using System.IO.Compression;
namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, R8 = 63, RG16 = 62 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

	public class Texture : Object
	{
		internal int w, h;
		protected Texture() { }
		public virtual int width { get => w; set => w = value; }
		public virtual int height { get => h; set => h = value; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
		public int anisoLevel { get; set; } = 1;

		// Pixel (x, y), counted from the bottom-left, read with the wrap mode.
		internal Color Sample(Color[] px, int x, int y)
		{
			if (w <= 0 || h <= 0) return new Color(0f, 0f, 0f, 0f);
			x = Wrap(x, w); y = Wrap(y, h);
			return px[y * w + x];
		}

		internal Color SampleBilinear(Color[] px, float u, float v)
		{
			if (filterMode == FilterMode.Point) return Sample(px, (int)Math.Floor(u * w), (int)Math.Floor(v * h));
			float fx = u * w - 0.5f, fy = v * h - 0.5f;
			int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
			float tx = fx - x0, ty = fy - y0;
			Color a = Mix(Sample(px, x0, y0), Sample(px, x0 + 1, y0), tx);
			Color b = Mix(Sample(px, x0, y0 + 1), Sample(px, x0 + 1, y0 + 1), tx);
			return Mix(a, b, ty);
		}

		static Color Mix(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

		int Wrap(int i, int n)
		{
			switch (wrapMode)
			{
				case TextureWrapMode.Clamp: return i < 0 ? 0 : i >= n ? n - 1 : i;
				case TextureWrapMode.Mirror:
					int p = ((i % (2 * n)) + 2 * n) % (2 * n);
					return p < n ? p : 2 * n - 1 - p;
				case TextureWrapMode.MirrorOnce:
					int m = i < 0 ? -i - 1 : i;
					return m >= n ? n - 1 : m;
				default: return ((i % n) + n) % n;
			}
		}
	}

	public class Texture2D : Texture
	{
		Color[] px;
		int pxOwner;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
		/// <summary>
		/// mipChain and linear are ignored: no mip levels are made, and colours are kept exactly as
		/// given. Unity builds mip levels when mipChain is true and treats a linear texture's data
		/// as not sRGB-encoded.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			format = textureFormat;
			Reinitialize(width, height);
		}

		public TextureFormat format { get; private set; }
		public override int width { get => w; set => throw new NotSupportedException("Texture2D width cannot be set; use Reinitialize."); }
		public override int height { get => h; set => throw new NotSupportedException("Texture2D height cannot be set; use Reinitialize."); }

		// A copy made member by member (Instantiate) gets its own pixels at its first use.
		Color[] Px
		{
			get
			{
				if (pxOwner != GetInstanceID()) { px = (Color[])px.Clone(); pxOwner = GetInstanceID(); }
				return px;
			}
		}

		// New size, blank pixels.
		public bool Reinitialize(int width, int height)
		{
			w = Math.Max(width, 0); h = Math.Max(height, 0);
			px = new Color[w * h];
			pxOwner = GetInstanceID();
			return true;
		}
		public bool Reinitialize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Reinitialize(width, height); }

		public Color GetPixel(int x, int y) => Sample(Px, x, y);
		/// <summary>
		/// Colours are stored at full float precision whatever the format, so a value reads back
		/// exactly as set. Unity stores it in the texture's format, for example rounding each
		/// channel to 8 bits for RGBA32 and dropping alpha for RGB24.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) Px[y * w + x] = color; }
		public Color GetPixelBilinear(float u, float v) => SampleBilinear(Px, u, v);
		public Color[] GetPixels() => (Color[])Px.Clone();
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != w * h) throw new ArgumentException("Texture2D.SetPixels: the array size must be width*height.");
			Array.Copy(colors, Px, colors.Length);
		}
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		// The pixels in memory are the texture; there is nothing to upload.
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		// Copies a rectangle of the active render texture (the screen, which shows nothing, when none is active).
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
		/// <summary>
		/// recalculateMipMaps is ignored, since this stub keeps no mip levels.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture rt = RenderTexture.active;
			int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
			for (int j = 0; j < sh; j++)
				for (int i = 0; i < sw; i++)
				{
					Color c = new Color(0f, 0f, 0f, 1f);
					if (rt != null)
					{
						int x = sx + i, y = sy + j;
						if (x < 0 || y < 0 || x >= rt.width || y >= rt.height) continue;
						c = rt.Pixels[y * rt.width + x];
					}
					SetPixel(destX + i, destY + j, c);
				}
		}
	}

	public class RenderTexture : Texture
	{
		Color[] px;

		public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; }

		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public bool isPowerOfTwo { get; set; }
		public bool isCubemap { get; set; }
		public override int width { get => w; set { w = value; px = null; } }
		public override int height { get => h; set { h = value; px = null; } }
		public bool Create() { created = true; return true; }
		public void Release() { created = false; px = null; }
		public bool IsCreated() => created;
		bool created;

		// What was drawn into it by GL.Clear and Graphics.DrawTexture.
		internal Color[] Pixels
		{
			get
			{
				if (px == null || px.Length != w * h) px = new Color[Math.Max(w * h, 0)];
				return px;
			}
		}
	}

	public sealed class Sprite : Object
	{
		Sprite() { }
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
		// The pivot is given from 0 to 1 and kept in pixels, as in Unity.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { name = texture != null ? texture.name : "", texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
	}

	// PNG writing and reading (8-bit grey, RGB and RGBA, not interlaced); other files are refused.
	public static class ImageConversion
	{
		static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		public static byte[] EncodeToPNG(this Texture2D tex)
		{
			int w = tex.width, h = tex.height;
			Color[] px = tex.GetPixels();
			byte[] raw = new byte[h * (w * 4 + 1)];
			int k = 0;
			for (int y = h - 1; y >= 0; y--)
			{
				raw[k++] = 0;
				for (int x = 0; x < w; x++)
				{
					Color c = px[y * w + x];
					raw[k++] = ToByte(c.r); raw[k++] = ToByte(c.g); raw[k++] = ToByte(c.b); raw[k++] = ToByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			MemoryStream o = new MemoryStream();
			o.Write(signature, 0, 8);
			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, w); PutInt(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(o, "IHDR", ihdr);
			Chunk(o, "IDAT", z.ToArray());
			Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}

		public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);
		/// <summary>
		/// markNonReadable is ignored here, and the pixels stay readable. Unity frees the CPU copy
		/// of the pixels when it is true, so GetPixel and related reads then fail.
		/// </summary>
		public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
		{
			try
			{
				if (ReadPng(tex, data)) return true;
			}
			catch (Exception) { }
			tex.Reinitialize(8, 8);
			return false;
		}

		static bool ReadPng(Texture2D tex, byte[] d)
		{
			if (d == null || d.Length < 8) return false;
			for (int i = 0; i < 8; i++) if (d[i] != signature[i]) return false;
			int pos = 8, w = 0, h = 0, colorType = -1;
			MemoryStream idat = new MemoryStream();
			while (pos + 8 <= d.Length)
			{
				int len = GetInt(d, pos);
				string type = System.Text.Encoding.ASCII.GetString(d, pos + 4, 4);
				int start = pos + 8;
				if (type == "IHDR")
				{
					w = GetInt(d, start); h = GetInt(d, start + 4);
					colorType = d[start + 9];
					if (d[start + 8] != 8 || d[start + 12] != 0) return false;
				}
				else if (type == "IDAT") idat.Write(d, start, len);
				else if (type == "IEND") break;
				pos = start + len + 4;
			}
			int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
			if (channels == 0 || w <= 0 || h <= 0) return false;
			int stride = w * channels;
			byte[] raw = new byte[h * (stride + 1)];
			idat.Position = 0;
			using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress))
			{
				int got = 0, n;
				while (got < raw.Length && (n = zs.Read(raw, got, raw.Length - got)) > 0) got += n;
				if (got < raw.Length) return false;
			}
			byte[] cur = new byte[stride], prev = new byte[stride];
			Color[] px = new Color[w * h];
			for (int row = 0; row < h; row++)
			{
				int f = raw[row * (stride + 1)];
				for (int i = 0; i < stride; i++)
				{
					int x = raw[row * (stride + 1) + 1 + i];
					int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
					switch (f)
					{
						case 0: break;
						case 1: x += a; break;
						case 2: x += b; break;
						case 3: x += (a + b) / 2; break;
						case 4: x += Paeth(a, b, c); break;
						default: return false;
					}
					cur[i] = (byte)x;
				}
				int y = h - 1 - row;
				for (int i = 0; i < w; i++)
				{
					int o = i * channels;
					float g0 = cur[o] / 255f;
					px[y * w + i] = channels == 1 ? new Color(g0, g0, g0, 1f)
						: channels == 2 ? new Color(g0, g0, g0, cur[o + 1] / 255f)
						: new Color(g0, cur[o + 1] / 255f, cur[o + 2] / 255f, channels == 4 ? cur[o + 3] / 255f : 1f);
				}
				byte[] t = prev; prev = cur; cur = t;
			}
			tex.Reinitialize(w, h);
			tex.SetPixels(px);
			return true;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}

		static byte ToByte(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
		static void PutInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static int GetInt(byte[] b, int at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];

		static void Chunk(Stream o, string type, byte[] data)
		{
			byte[] head = new byte[8];
			PutInt(head, 0, data.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			o.Write(head, 0, 8);
			o.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (byte b in data) crc = Crc(crc, b);
			crc ^= 0xFFFFFFFF;
			byte[] tail = new byte[4];
			PutInt(tail, 0, (int)crc);
			o.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			return crc;
		}
	}
}
