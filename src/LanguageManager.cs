// The game's own class: interface texts by key, read from Languages/<name>.txt beside the game (English is the base).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public static class LanguageManager
{
	// In the order of the language buttons in UISettings (index 0 is English).
	public static string[] langNames = new string[] { "English", "French", "German", "Italian", "Portuguese", "Spanish", "Russian", "Japanese", "Chinese", "Korean", "Arabic", "Hindi" };
	public static int loadedLang = 0;
	public static bool allDone = false;

	private static Dictionary<string, string> texts = new Dictionary<string, string>();

	static LanguageManager()
	{
		Load(0);
		allDone = true;
	}

	// The text for the key in the loaded language; an unknown key returns itself.
	public static string GetText(string key)
	{
		string text;
		if (key != null && texts.TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	// Loads a language by index; keys the language file lacks (or a missing file) fall back to English.
	public static IEnumerator LoadLanguage(int index)
	{
		allDone = false;
		Load(index);
		allDone = true;
		yield break;
	}

	private static void Load(int index)
	{
		if (index < 0 || index >= langNames.Length)
		{
			index = 0;
		}
		Dictionary<string, string> table = new Dictionary<string, string>();
		ReadFile(table, "English");
		if (index != 0)
		{
			ReadFile(table, langNames[index]);
		}
		texts = table;
		loadedLang = index;
	}

	// One text a line: key, a tab, the text ("\n" in the text is a line break); blank lines and lines starting with # are skipped.
	private static void ReadFile(Dictionary<string, string> table, string language)
	{
		string path = Path.Combine(AppContext.BaseDirectory, "Languages", language + ".txt");
		if (!File.Exists(path))
		{
			return;
		}
		foreach (string line in File.ReadAllLines(path))
		{
			if (line.Length == 0 || line[0] == '#')
			{
				continue;
			}
			int tab = line.IndexOf('\t');
			if (tab < 0)
			{
				continue;
			}
			table[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
		}
	}
}
