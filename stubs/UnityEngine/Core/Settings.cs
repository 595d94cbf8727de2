// Stand-in of the Unity engine: Screen, SystemInfo, Resources, TextAsset and ScriptableObject.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Screen
	{
		static int s_width = 1280, s_height = 720;
		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		public static bool fullScreen { get; set; }
		// The host sets the screen size here (default 1280x720).
		public static void SetResolution(int width, int height, bool fullscreen) { s_width = width; s_height = height; fullScreen = fullscreen; }
	}

	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	public static class SystemInfo
	{
		static string s_id;
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_id == null)
				{
					byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
					s_id = Convert.ToHexString(h).ToLowerInvariant();
				}
				return s_id;
			}
		}
		/// <summary>
		/// These values are fixed here (deviceModel and the constants below, such as
		/// systemMemorySize and graphicsDeviceName), unlike Unity, which reports those of the real
		/// device.
		/// </summary>
		public static string deviceModel { get { return "PC"; } }
		public static DeviceType deviceType { get { return Application.isMobilePlatform ? DeviceType.Handheld : DeviceType.Desktop; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription + " 64bit"; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int systemMemorySize { get { return 8192; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static int graphicsShaderLevel { get { return 50; } }
		public static int maxTextureSize { get { return 16384; } }
		public static bool supportsShadows { get { return true; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsAccelerometer { get { return Application.isMobilePlatform; } }
		public static bool supportsGyroscope { get { return Application.isMobilePlatform; } }
		public static bool supportsLocationService { get { return Application.isMobilePlatform; } }
	}

	public static class Resources
	{
		/// <summary>
		/// The operation comes back already done and nothing is unloaded, whereas in Unity it frees
		/// unreferenced assets and may finish on a later frame.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.MarkDone(); return op; }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		// Stand-in: a text asset holding these bytes (the host builds the game's data assets with it).
		public TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes ?? new byte[0]; }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
