// Stand-in of the Unity engine: Graphics and GL, drawing only into the pixels of the active RenderTexture.
using System;
namespace UnityEngine
{
	public static class Graphics
	{
		public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }

		// Draws the texture upright into the rectangle, in the coordinates of GL's pixel matrix; the screen keeps nothing.
		public static void DrawTexture(Rect screenRect, Texture texture)
		{
			RenderTexture rt = RenderTexture.active;
			if (rt == null || texture == null || rt.width <= 0 || rt.height <= 0) return;
			float l, r, b, t;
			GL.PixelMatrix(rt, out l, out r, out b, out t);
			float x0 = (screenRect.x - l) / (r - l) * rt.width, x1 = (screenRect.x + screenRect.width - l) / (r - l) * rt.width;
			float y0 = (screenRect.y - b) / (t - b) * rt.height, y1 = (screenRect.y + screenRect.height - b) / (t - b) * rt.height;
			if (x0 > x1) { float s = x0; x0 = x1; x1 = s; }
			if (y0 > y1) { float s = y0; y0 = y1; y1 = s; }
			Color[] src = texture is Texture2D t2 ? t2.GetPixels() : texture is RenderTexture r2 ? r2.Pixels : null;
			if (src == null || x1 - x0 <= 0f || y1 - y0 <= 0f) return;
			Color[] dst = rt.Pixels;
			for (int y = Math.Max(0, (int)Math.Ceiling(y0 - 0.5f)); y < Math.Min(rt.height, (int)Math.Ceiling(y1 - 0.5f)); y++)
				for (int x = Math.Max(0, (int)Math.Ceiling(x0 - 0.5f)); x < Math.Min(rt.width, (int)Math.Ceiling(x1 - 0.5f)); x++)
					dst[y * rt.width + x] = texture.SampleBilinear(src, (x + 0.5f - x0) / (x1 - x0), (y + 0.5f - y0) / (y1 - y0));
		}
	}

	public static class GL
	{
		static bool loaded;
		static float left, right, bottom, top;

		public static void LoadPixelMatrix() { loaded = false; }
		public static void LoadPixelMatrix(float left, float right, float bottom, float top)
		{
			loaded = true; GL.left = left; GL.right = right; GL.bottom = bottom; GL.top = top;
		}

		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { Clear(clearDepth, clearColor, backgroundColor, 1f); }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth)
		{
			RenderTexture rt = RenderTexture.active;
			// With no active RenderTexture nothing is cleared, where Unity clears the screen.
			// clearDepth and depth are ignored because no depth is kept.
			if (rt == null || !clearColor) return;
			Color[] px = rt.Pixels;
			for (int i = 0; i < px.Length; i++) px[i] = backgroundColor;
		}

		internal static void PixelMatrix(RenderTexture rt, out float l, out float r, out float b, out float t)
		{
			if (loaded) { l = left; r = right; b = bottom; t = top; }
			else { l = 0f; r = rt.width; b = 0f; t = rt.height; }
		}
	}
}
