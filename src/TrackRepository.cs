/*
 * Lists track files from several local folders and turns raw track-list strings into display
 * names. The Get...List methods read a directory or a tracks.txt index on the calling thread,
 * creating the folder if it is missing; on the platform matched by PS3Platform they return an
 * empty array or null. ProcessTrackList and ProcessTrackListPs3 store a list and then split each
 * entry into a long and a short form, on a background thread or inline on that platform. Callers
 * poll IsTaskComplete or IsTaskPs3Complete before reading TrackList and LongTrackList. Awake must
 * run first, because it sets Instance, the platform flag and the Track that supplies every
 * directory path.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Threading;
using System.Security.Cryptography;

public class TrackRepository : MonoBehaviour
{
	
	private const RuntimePlatform PS3Platform = (RuntimePlatform)9;
	
	/// <summary>
	/// Supplies the directory paths used by every Get...List method; created in Awake.
	/// </summary>
	private Track track;
	private Thread myThread;
	private Thread myThreadPs3;
	/// <summary>
	/// Set false when ProcessTrackList starts and true only once ProcessList has filled both
	/// arrays.
	/// </summary>
	private bool taskComplete = false;
        private bool taskPs3Complete = false;
	private bool isPS3 = false;
	
	/// <summary>
	/// Short display names; each index matches the raw entry at the same index of longTrackList.
	/// </summary>
	private string[] trackList;
        private string[] trackListPs3;
	private string[] longTrackList;
        private string[] longTrackListPs3;
	
	
	public static byte[] trophyCommSig = new byte[160];

	
	private void Awake()
	{
        myInstance = this;
		isPS3 = Application.platform == PS3Platform;
		
		track = new Track();
		
	}
	
	public string[] GetTrackList()
	{
		// On the PS3Platform branch this stays empty, so the loop below is skipped and an empty
		// array is returned.
		string[] tracks = new string[0];
		if (!isPS3)
		{
			
			if (!System.IO.Directory.Exists(track.GetDirectoryPath()))
			{
				System.IO.Directory.CreateDirectory(track.GetDirectoryPath());
			}

			tracks = System.IO.Directory.GetFiles(track.GetDirectoryPath(), "*.trk");
			// In name order, the order of the built-in tracks that LevelControl.trialTracks indexes alike.
			System.Array.Sort(tracks);
		}
		
		
		for (int i = 0; i < tracks.Length; i++)
		{
			// Example: "C:\tracks\My Track.trk" becomes "C:/tracks/My Track.trk", then "My
			// Track.trk", then "My Track" (cut at the first ".trk").
			tracks[i] = tracks[i].Replace("\\", "/");
			tracks[i] = tracks[i].Substring(tracks[i].LastIndexOf("/")+1);
			tracks[i] = tracks[i].Remove(tracks[i].IndexOf(".trk"));
			
			if (!isPS3)
			{
				// A name containing spaces has its file renamed on disk with underscores, e.g. "My
				// Track.trk" to "My_Track.trk"; the returned entry keeps the name as it was read.
				if (tracks[i].IndexOf(" ") != -1)
				{
					System.IO.File.Move(track.GetDirectoryPath()+"/"+tracks[i]+".trk",track.GetDirectoryPath()+"/"+tracks[i].Replace(" ","_")+".trk");
				}
			}
		}
		
		return tracks;
	}

        public string[] GetOnlineTrackList() 
         { 
             // Stays null on the PS3Platform branch, unlike GetTrackList, which returns an empty
             // array there.
             string[] tracks = null; 
             if (!isPS3) 
             { 

                 if (!System.IO.Directory.Exists(track.GetOfflineDirectoryPath())) 
                 { 
                         System.IO.Directory.CreateDirectory(track.GetOfflineDirectoryPath()); 
                 } 

                 if(System.IO.File.Exists(track.GetOfflineDirectoryPath() + "/tracks.txt")) 
                 { 
                         // One entry per line; with CRLF endings each line keeps a trailing '\r',
                         // and a final newline adds an empty entry, which ProcessList skips
                         // because it lacks ".trk".
                         tracks = System.IO.File.ReadAllText(track.GetOfflineDirectoryPath() + "/tracks.txt").Split('\n'); 
                 } 
                 else 
                 { 
                         // Without an index file these are full file paths, not the stripped names
                         // GetTrackList returns.
                         tracks = System.IO.Directory.GetFiles(track.GetOfflineDirectoryPath(), "*.trk"); 
                 } 
             } 


             return tracks; 
         }

     /// <summary>
     /// Works like GetOnlineTrackList but on the PS3 directory; the folder is read only when isPS3
     /// is false.
     /// </summary>
     public string[] GetPS3TrackList() 
     { 
         string[] tracks = null; 
         if (!isPS3) 
         { 
             if (!System.IO.Directory.Exists(track.GetPS3DirectoryPath())) 
             { 
                     System.IO.Directory.CreateDirectory(track.GetPS3DirectoryPath()); 
             } 

             if(System.IO.File.Exists(track.GetPS3DirectoryPath() + "/tracks.txt")) 
             { 
                     tracks = System.IO.File.ReadAllText(track.GetPS3DirectoryPath() + "/tracks.txt").Split('\n'); 
             } 
             else 
             { 
                     tracks = System.IO.Directory.GetFiles(track.GetPS3DirectoryPath(), "*.trk"); 
             } 
         }

         return tracks; 
     }
	
	public string[] GetCustomTrackList()
	{
		string[] tracks = new string[0];
		if (!isPS3)
		{
			
			if (!System.IO.Directory.Exists(track.GetCustomDirectoryPath()))
			{
				System.IO.Directory.CreateDirectory(track.GetCustomDirectoryPath());
			}
			
			// Unlike GetTrackList, the result is not sorted, so the order is whatever GetFiles
			// returns.
			tracks = System.IO.Directory.GetFiles(track.GetCustomDirectoryPath(), "*.trk");
		}
		
		
		for (int i = 0; i < tracks.Length; i++)
		{
			tracks[i] = tracks[i].Replace("\\", "/");
			tracks[i] = tracks[i].Substring(tracks[i].LastIndexOf("/")+1);
			tracks[i] = tracks[i].Remove(tracks[i].IndexOf(".trk"));
			
			if (!isPS3)
			{
				if (tracks[i].IndexOf(" ") != -1)
				{
					System.IO.File.Move(track.GetCustomDirectoryPath()+"/"+tracks[i]+".trk",track.GetCustomDirectoryPath()+"/"+tracks[i].Replace(" ","_")+".trk");
					
				}
			}
		}		
		
		return tracks;
	}
	
  public bool IsTaskComplete { get { return taskComplete; } }
        public bool IsTaskPs3Complete { get { return taskPs3Complete; } }

  public string[] TrackList { get { return trackList; } }
        public string[] TrackListPs3 { get { return trackListPs3; } }

  public string[] LongTrackList { get { return longTrackList; } }
        public string[] LongTrackListPs3 { get { return longTrackListPs3; } }


  private static TrackRepository myInstance;
  public static TrackRepository Instance { get { return myInstance; } }

  /// <summary>
  /// The caller's array is kept by reference and its elements are rewritten in place by
  /// ProcessList.
  /// </summary>
  public void ProcessTrackList(string[] trackList)
  {

          // A run still in progress is waited for, so only the newest thread writes trackList
          // and longTrackList.
          if (myThread != null) { myThread.Join(); }
          taskComplete = false;
          this.trackList = trackList;

          if(isPS3)
          {
                  // Runs synchronously here, so IsTaskComplete is already true when this returns.
                  ProcessList();
          }
          else
          {
                  myThread = new Thread(ProcessList);
                  myThread.Start();
          }
  }

        public void ProcessTrackListPs3(string[] trackListPs3)
        {
          if (myThreadPs3 != null) { myThreadPs3.Join(); }
          taskPs3Complete = false;
          this.trackListPs3 = trackListPs3;

          if(isPS3)
          {
                  ProcessListPs3();
          }
          else
          {
                  myThreadPs3 = new Thread(ProcessListPs3);
                  myThreadPs3.Start();
          }
        }

        /// <summary>
        /// Splits each raw entry into its long and short forms. Example: "My_Track.trk|42" leaves
        /// "My_Track.trk|42" in longTrackList and "My Track" in trackList.
        /// </summary>
        private void ProcessList()
  {
          longTrackList = new string[trackList.Length];
          for (int i = 0; i < longTrackList.Length; i++)
          {

                  // Entries without ".trk" keep their text in trackList and leave null in
                  // longTrackList.
                  if (trackList[i].IndexOf(".trk") >= 0)
                  {
                          longTrackList[i] = trackList[i];
                          trackList[i] = longTrackList[i].Split("|"[0])[0];
                          trackList[i] = trackList[i].Trim().Substring(0,trackList[i].IndexOf(".trk"));
                          trackList[i] = trackList[i].Replace("_"," ");
                  }
          }

          taskComplete = true;
  }

        /// <summary>
        /// Same splitting as ProcessList, applied to trackListPs3 and longTrackListPs3.
        /// </summary>
        private void ProcessListPs3()
        {
          longTrackListPs3 = new string[trackListPs3.Length];
          for (int i = 0; i < longTrackListPs3.Length; i++)
          {

                  if (trackListPs3[i].IndexOf(".trk") >= 0)
                  {
                          longTrackListPs3[i] = trackListPs3[i];
                          trackListPs3[i] = longTrackListPs3[i].Split("|"[0])[0];
                          trackListPs3[i] = trackListPs3[i].Trim().Substring(0,trackListPs3[i].IndexOf(".trk"));
                          trackListPs3[i] = trackListPs3[i].Replace("_"," ");
                  }
          }

          taskPs3Complete = true;
        }

        /// <summary>
        /// Coroutine form of ProcessList, which hands control back to the caller for a frame part
        /// way through instead of using a thread.
        /// </summary>
        private IEnumerator ProcessListStepwise()
        {
          longTrackList = new string[trackList.Length];
          for (int i = 0; i < longTrackList.Length; i++)
          {

                  if (trackList[i].IndexOf(".trk") >= 0)
                  {
                          longTrackList[i] = trackList[i];
                          trackList[i] = longTrackList[i].Split("|"[0])[0];
                          trackList[i] = trackList[i].Trim().Substring(0,trackList[i].IndexOf(".trk"));
                          trackList[i] = trackList[i].Replace("_"," ");

                          // Pauses after indices 99, 199 and so on, but only when that entry
                          // contains ".trk", so a run of plain entries can pass more than 100
                          // items without a pause.
                          if (i % 100 == 99)
                          {
                                  yield return null;
                          }
                  }
          }

          taskComplete = true;
        }

        /// <summary>
        /// Coroutine form of ProcessListPs3, with the same pause rule.
        /// </summary>
        private IEnumerator ProcessListPs3Stepwise()
        {
          longTrackListPs3 = new string[trackListPs3.Length];
          for (int i = 0; i < longTrackListPs3.Length; i++)
          {

                  if (trackListPs3[i].IndexOf(".trk") >= 0)
                  {
                          longTrackListPs3[i] = trackListPs3[i];
                          trackListPs3[i] = longTrackListPs3[i].Split("|"[0])[0];
                          trackListPs3[i] = trackListPs3[i].Trim().Substring(0,trackListPs3[i].IndexOf(".trk"));
                          trackListPs3[i] = trackListPs3[i].Replace("_"," ");

                          if (i % 100 == 99)
                          {
                                  yield return null;
                          }
                  }
          }

          taskPs3Complete = true;
        }
	
}
