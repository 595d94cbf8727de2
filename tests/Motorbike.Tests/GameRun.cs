using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Starts each test as a fresh run of the game: a new home folder, a fresh engine world and the game's statics as at launch
// (English loaded).
public static class GameRun
{
	// GUISettingss as the game launches, taken before any test runs.
	static readonly Dictionary<FieldInfo, object> launchSettings = typeof(GUISettingss).GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f, f => Copy(f.GetValue(null)));

	static object Copy(object value)
	{
		return value is Array array ? array.Clone() : value is List<object> list ? new List<object>(list) : value;
	}

	public static string NewHome()
	{
		string home = Path.Combine(Path.GetTempPath(), "motorbike-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(home);
		Scenes.UseHome(home);
		Host.Reset();
		Splash.copyDone = false;
		foreach (KeyValuePair<FieldInfo, object> setting in launchSettings) setting.Key.SetValue(null, Copy(setting.Value));
		LanguageManager.LoadLanguage(0).MoveNext();
		foreach (string name in new[] { "instance", "loadedOnce" })
			typeof(TrackDownloader).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, name == "instance" ? null : (object)false);
		Scenes.Register();
		return home;
	}

	// Loads Splash as the engine does at launch and runs it until it hands over to Game.
	public static void StartToGame()
	{
		Host.LoadScene("Splash");
		Assert.True(Scenes.RunUntilLoaded("Game", 60f), "Game was not loaded");
	}
}
