// The scenes that the scripts load, built as Unity would load them from the project: their objects, names, tags and inspector values.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Splash", BuildSplash);
		Host.RegisterScene("Game", BuildGame);
		Host.RegisterScene("Settings", BuildSettings);
		Host.RegisterScene("About", BuildAbout);
		Host.RegisterScene("Editor", BuildEditor);
		Host.RegisterScene("Pruebas", BuildPruebas);
	}

	// Unity's runtime takes Environment.SpecialFolder.Personal (where the game keeps its tracks) to be $HOME and DesktopDirectory (where
	// a replay's video goes) to be $HOME/Desktop; .NET takes the XDG documents and desktop folders, and answers "" for a missing one.
	public static void UseHome(string home)
	{
		System.Environment.SetEnvironmentVariable("HOME", home);
		System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", home);
		System.Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Directory.CreateDirectory(Path.Combine(home, "Desktop")).FullName);
	}

	// Runs frames until the named scene is loaded, or the seconds (of unscaled time) have passed. Each tenth of a second also
	// takes a little real time, as frames do on a device, so the game's worker threads (the track list's) keep up.
	public static bool RunUntilLoaded(string scene, float seconds)
	{
		for (float t = 0; t < seconds && SceneManager.GetActiveScene().name != scene; t += 0.1f) { Host.RunSeconds(0.1f); System.Threading.Thread.Sleep(1); }
		return SceneManager.GetActiveScene().name == scene;
	}

	// The game's built-in tracks, shipped beside the program as .trk files.
	public static TextAsset[] BuiltInTracks()
	{
		string[] files = Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Tracks"), "*.trk");
		System.Array.Sort(files);
		TextAsset[] tracks = new TextAsset[files.Length];
		for (int i = 0; i < files.Length; i++) tracks[i] = new TextAsset(Path.GetFileNameWithoutExtension(files[i]), File.ReadAllBytes(files[i]));
		return tracks;
	}

	// The scene's main camera, tagged as Camera.main finds it.
	public static GameObject MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}

	// A blank placeholder sound of the given length.
	public static AudioClip Sound(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}
}
