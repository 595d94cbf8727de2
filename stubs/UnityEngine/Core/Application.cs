// Stand-in of the Unity engine: Application (host settings for platform and paths, level loading, quit, OpenURL).
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
		PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32, PS5 = 44, VisionOS = 47
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Hindi, Unknown
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		static string s_persistentDataPath, s_dataPath;

		static string Home { get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal); } }
		// Host setting; default $HOME/.config/unity3d/Motorbike (created when read).
		public static string persistentDataPath
		{
			get
			{
				string p = s_persistentDataPath ?? Path.Combine(Home, ".config", "unity3d", "Motorbike");
				Directory.CreateDirectory(p);
				return p;
			}
			set { s_persistentDataPath = value; }
		}
		// Host setting; default $HOME/.local/share/Motorbike/Motorbike_Data.
		public static string dataPath
		{
			get { return s_dataPath ?? Path.Combine(Home, ".local", "share", "Motorbike", "Motorbike_Data"); }
			set { s_dataPath = value; }
		}
		// Host setting; default LinuxPlayer.
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.LinuxEditor; } }
		// Host setting; default English.
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		// Host setting; default ReachableViaLocalAreaNetwork (requests are answered by the stand-in server folder).
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		/// <summary>
		/// A fixed value in this stub; Unity returns the version string set in the project's player
		/// settings.
		/// </summary>
		public static string version { get { return "1.0"; } }

		public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
		public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
		public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }
		public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }

		/// <summary>
		/// Takes effect for every platform value, the editor ones included; Unity ignores
		/// Application.Quit when it runs in the editor.
		/// </summary>
		public static void Quit() { Host.Quit(); }
		public static void OpenURL(string url) { Host.openedURLs.Add(url); }
	}
}
