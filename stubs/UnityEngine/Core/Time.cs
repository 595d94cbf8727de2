// Stand-in of the Unity engine: Time, advanced by the player loop (simulated clock, not the wall clock).
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time, s_fixedTime, s_realtime, s_levelLoadTime;
		internal static float s_deltaTime, s_unscaledDeltaTime;
		internal static bool s_inFixed;
		static int s_frameCount;
		static float s_timeScale = 1f;

		public static float time { get { return (float)(s_inFixed ? s_fixedTime : s_time); } }
		public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return (float)s_fixedTime; } }
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }
		public static int frameCount { get { return s_frameCount; } }
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }
		public static float timeSinceLevelLoad { get { return (float)((s_inFixed ? s_fixedTime : s_time) - s_levelLoadTime); } }

		/// <summary>
		/// Each call is one simulated frame. It adds the raw dt to realtimeSinceStartup, caps it
		/// for unscaledDeltaTime and scales it for time; e.g. dt 0.5 at timeScale 2 gives
		/// unscaledDeltaTime 1/3 and deltaTime 2/3.
		/// </summary>
		internal static void Advance(float dt)
		{
			s_frameCount++;
			s_realtime += dt;
			s_unscaledDeltaTime = Math.Min(dt, maximumDeltaTime);
			s_deltaTime = s_unscaledDeltaTime * s_timeScale;
			s_time += s_deltaTime;
		}
		internal static void ResetClock()
		{
			s_time = s_fixedTime = s_realtime = s_levelLoadTime = 0;
			s_deltaTime = s_unscaledDeltaTime = 0f;
			s_inFixed = false;
			s_frameCount = 0;
			s_timeScale = 1f;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 1f / 3f;
		}
	}
}
