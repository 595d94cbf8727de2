/*
 * Copies the track files bundled as text assets into the track directory, then waits for the
 * downloader's list. It then publishes display names of the online, custom and built-in track
 * lists to the shared settings. The static copyDone flag is set only after the lists arrive, and
 * once set, later starts skip all of this.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

[Serializable]
public class Splash : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		if (copyDone)
		{
			yield break;
		}
		Track track = new Track();
		if (!Directory.Exists(track.GetOfflineDirectoryPath()))
		{
			Directory.CreateDirectory(track.GetOfflineDirectoryPath());
		}
		yield return null;
		if (!Directory.Exists(track.GetDirectoryPath()))
		{
			Directory.CreateDirectory(track.GetDirectoryPath());
		}
		else if (Directory.GetFiles(track.GetDirectoryPath(), "*.trk").Length < tracks.Length)
		{
			Directory.Delete(track.GetDirectoryPath(), true);
			Directory.CreateDirectory(track.GetDirectoryPath());
		}
		foreach (TextAsset textAsset in tracks)
		{
			if (!File.Exists(track.GetDirectoryPath() + "/" + textAsset.name + ".trk"))
			{
				File.WriteAllBytes(track.GetDirectoryPath() + "/" + textAsset.name + ".trk", textAsset.bytes);
				// Yielding after each write spreads the copying over several frames.
				yield return null;
			}
		}
		StartCoroutine(GetTrackLists());
		yield break;
	}

	public virtual IEnumerator GetTrackLists()
	{
		while (!TrackDownloader.GetInstance().isListLoaded)
		{
			yield return new WaitForSeconds(0.5f);
		}
		GUISettingss.onlineTrackList = TrackRepository.Instance.TrackList;
		string[] trackNames = TrackRepository.Instance.GetCustomTrackList();
		GUISettingss.customTrackList = new string[trackNames.Length];
		for (int i = 0; i < trackNames.Length; i++)
		{
			// Underscores become spaces for display, so "Night_Run" becomes "Night Run".
			GUISettingss.customTrackList[i] = trackNames[i].Replace("_", " ");
		}
		trackNames = TrackRepository.Instance.GetTrackList();
		GUISettingss.trackList = new string[trackNames.Length];
		for (int j = 0; j < trackNames.Length; j++)
		{
			GUISettingss.trackList[j] = trackNames[j].Replace("_", " ");
		}
		copyDone = true;
		yield break;
	}

	public TextAsset[] tracks;

	public TextAsset[] tracksPS3;

	public static bool copyDone;
}
