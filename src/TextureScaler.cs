using UnityEngine;

public class TextureScaler
{
	/// <summary>
	/// ReadPixels copies from the active render target, so it must run after _gpu_scale has drawn
	/// into it.
	/// </summary>
	public static Texture2D scaled(Texture2D src, int width, int height, FilterMode mode = FilterMode.Bilinear)
	{
		Rect texR = new Rect(0, 0, width, height);
		_gpu_scale(src, width, height, mode);

		// Get rendered data back into a new Texture2D
		Texture2D tex = new Texture2D (width, height, TextureFormat.RGBA32, true);
		tex.Reinitialize (width, height);
		tex.ReadPixels(texR, 0, 0, true);
		// The render texture _gpu_scale drew into is let go, and rendering goes to the screen again.
		Object.Destroy(RenderTexture.active);
		RenderTexture.active = null;
		return tex;
	}

	public static void scale(Texture2D tex, int width, int height, FilterMode mode = FilterMode.Bilinear)
	{
		Rect texR = new Rect(0, 0, width, height);
		_gpu_scale(tex, width, height, mode);
	
		// Update new texture
		tex.Reinitialize(width, height);
		tex.ReadPixels(texR, 0, 0, true);
		Object.Destroy(RenderTexture.active);
		RenderTexture.active = null;
		tex.Apply(true);
	}

	private static void _gpu_scale(Texture2D src, int width, int height, FilterMode fmode)
	{
		//We need the source texture in VRAM because we render with it
		src.filterMode = fmode;
		// Uploads pending CPU-side changes so the draw samples current pixels.
		src.Apply (true);

		//Using RTT for best quality and performance. Thanks, Unity 5
		RenderTexture rtt = new RenderTexture(width, height, 32);

		//Render
		Graphics.SetRenderTarget(rtt);

		//Setup target size.
		GL.LoadPixelMatrix(0,1,1,0);
		GL.Clear(true, true, new Color(0,0,0,0));

		// The pixel matrix maps 0..1 to the whole target, so this rectangle fills it.
		Graphics.DrawTexture(new Rect(0, 0, 1, 1), src);
	}
}
