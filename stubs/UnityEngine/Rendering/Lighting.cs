// Stand-in of the Unity engine: Light, RenderSettings and QualitySettings, keeping the values set.
using System;
namespace UnityEngine
{
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Rectangle = 3, Disc = 4 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
	public enum ColorSpace { Uninitialized = -1, Gamma = 0, Linear = 1 }

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public LightShadows shadows { get; set; } = LightShadows.None;
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogStartDistance { get; set; } = 0f;
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
		/// <summary>
		/// activeColorSpace can be assigned in this stub and keeps what is set, unlike Unity, where
		/// it is read-only and follows the project's player settings.
		/// </summary>
		public static ColorSpace activeColorSpace { get; set; } = ColorSpace.Linear;
	}
}
