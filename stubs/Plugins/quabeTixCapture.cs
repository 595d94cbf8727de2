// Stand-in of quabeTixCapture (video capture of the rendered screen): there is no renderer, so it counts the frames it is given and writes a small placeholder file where it is told.
using System.Collections;
using System.IO;
using UnityEngine;

public static class quabeTixCapture
{
	// Whether the game's audio output is being captured.
	public static bool recOutput;

	public static int audioSampleRate;

	public static string filePath;

	public static bool capturing;

	// Frames added since PrepareCapture.
	public static int frameCount;

	public static void PrepareAudio(int sampleRate)
	{
		audioSampleRate = sampleRate;
	}

	public static void PrepareCapture(string path)
	{
		filePath = path;
		frameCount = 0;
		capturing = true;
	}

	// Takes the frame once it is drawn, at the end of the frame.
	public static IEnumerator AddFrame()
	{
		yield return new WaitForEndOfFrame();
		if (capturing)
		{
			frameCount++;
		}
	}

	public static void SaveVideo()
	{
		capturing = false;
		if (string.IsNullOrEmpty(filePath))
		{
			return;
		}
		string directory = Path.GetDirectoryName(filePath);
		if (!string.IsNullOrEmpty(directory))
		{
			Directory.CreateDirectory(directory);
		}
		File.WriteAllText(filePath, "quabeTixCapture stand-in: no video encoded\nframes: " + frameCount + "\naudio sample rate: " + audioSampleRate + "\n");
	}
}
