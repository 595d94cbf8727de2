// The start: the host's part that Unity would do. Registers the scenes, loads Splash, runs frames and prints what the screens show.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.UseHome(Environment.GetEnvironmentVariable("HOME"));
		Scenes.Register();
		// The stand-in of the game's web servers: a folder (stubs/server) given as the first argument; none, and the game runs offline.
		if (args.Length > 0) UnityEngine.Networking.WebHost.serverFolder = args[0];
		Host.LoadScene("Splash");
		Console.WriteLine("Splash: Track \"" + GUISettingss.trackName + "\", music volume " + GUISettingss.volumeBG + ", sound volume " + GUISettingss.volumeFX);
		Scenes.RunUntilLoaded("Game", 60f);
		Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
		Console.WriteLine("Tracks: " + string.Join(", ", GUISettingss.trackList));
		Console.WriteLine("Online tracks: " + GUISettingss.onlineTrackList.Length + ", custom tracks: " + GUISettingss.customTrackList.Length);
		Host.RunSeconds(1f);
		Console.WriteLine("Screen: " + string.Join(" | ", GUIHost.Texts));
		foreach (Exception e in Host.errors) Console.WriteLine("Error: " + e.Message);
		Application.Quit();
	}
}
