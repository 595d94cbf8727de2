/*
 * Fetches the online track list and single track files, with a separate server and list on PS3.
 * Awake on the first instance starts GetTracks, which runs GetTracksOnline and, on PS3,
 * GetPS3TracksOnline after it. Each list fetch reads a base path from a text file on the server,
 * downloads tracks.txt from that path, saves it on disk and passes the lines to TrackRepository.
 * Callers poll isListLoaded, isTrackLoaded and the error flags, while DownloadTrack and
 * DownloadPS3Track fill trackData using the stored base path.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;


[System.Serializable]
public class TrackDownloader : MonoBehaviour
{
    static TrackDownloader instance;
    /// <summary>
    /// Static, so only the first TrackDownloader to wake starts loading and becomes the instance;
    /// later copies do nothing in Awake.
    /// </summary>
    static bool loadedOnce;

    public byte[] trackData;
    /// <summary>
    /// True until a download starts; it goes back to true only when that download succeeds, and a
    /// failed one leaves it false and sets the matching error flag.
    /// </summary>
    public bool isTrackLoaded;
    public bool isListLoaded;
    public bool isListLoadedPS3;
    public bool errorLoading;
    public bool errorLoadingPS3;

    private string serverURL;
    private string trackPath;

    private string serverURLPS3;
    private string trackPathPS3;

    WWW track;

    string[] trackList;
    string[] trackListPs3;

    /// <summary>
    /// Set when the base path or tracks.txt cannot be fetched; DownloadTrack then fails at once,
    /// because trackPath was never set.
    /// </summary>
    bool isOffline;
    bool isOfflinePS3;
    
    public TrackDownloader()
    {
        isTrackLoaded = true;

        serverURL = "https://tracks.example/Motorbike/Tracks/tracksurl.txt";

        serverURLPS3 = "https://tracks.example/Motorbike/PS3Tracks/tracksurl.txt";
    }


    public virtual void Awake()
    {
        if (loadedOnce)
        {
            return;
        }

        loadedOnce = true;

        instance = this;

        StartCoroutine(GetTracks());
    }

    
    public virtual IEnumerator GetTracks()
    {
        StartCoroutine(GetTracksOnline());
        // The PS3 fetch starts 12 seconds later, and it also waits for isListLoaded.
        yield return new WaitForSeconds(12f);

        if (Application.platform == RuntimePlatform.PS3)
        {
            StartCoroutine(GetPS3TracksOnline());
        }
    }


    public static TrackDownloader GetInstance()
    {
        return instance;
    }


    IEnumerator GetTracksOnline()
    {
        isListLoaded = false;
        errorLoading = false;

        yield return new WaitForSeconds(1);

        Track tr = new Track();

        // The list TrackRepository already holds is the fallback; if it is null when the fetch
        // fails, an empty list is used.
        trackList = TrackRepository.Instance.GetOnlineTrackList();

        WWW page = new WWW(this.serverURL);
        yield return page;

        // A response that contains "</" is treated as an error page, not as a path.
        if (!string.IsNullOrEmpty(page.error) || page.text.Contains("</"))
        {
            if (trackList == null)
            {
                trackList = new string[0];
            }
            isOffline = true;
        }
        else
        {
            // The whole response text is the base path, and file names are appended to it
            // directly.
            this.trackPath = page.text;
            page = new WWW(trackPath + "tracks.txt");

            yield return page;
            if (!string.IsNullOrEmpty(page.error) || page.text.Contains("</"))
            {
                if (trackList == null)
                {
                    trackList = new string[0];
                }
                isOffline = true;
            }
            else
            {
                isListLoaded = false;
                trackList = Regex.Split(page.text, "\n");
                System.IO.File.Delete(tr.GetOfflineDirectoryPath() + "/tracks.txt");
                // The saved tracks.txt is replaced only after a successful download.
                System.IO.File.WriteAllText(tr.GetOfflineDirectoryPath() + "/tracks.txt", page.text);
            }
        }

        // Runs with either the new list or the fallback; the loop waits for the repository to
        // finish before its TrackList is published.
        TrackRepository.Instance.ProcessTrackList(trackList);

        while (!TrackRepository.Instance.IsTaskComplete)
        {
            yield return null;
        }

        GUISettingss.onlineTrackList = TrackRepository.Instance.TrackList;

        trackList = null;

        // Set last, so callers see the list as loaded only once GUISettingss.onlineTrackList holds
        // it.
        isListLoaded = true;
    }


    public virtual IEnumerator DownloadTrack(string trackName)
    {
        if (isOffline)
        {
            errorLoading = true;
            yield break;
        }

        isTrackLoaded = false;
        errorLoading = false;
        // Spaces become %20: "Hill Run" requests trackPath + "Hill%20Run.trk".
        this.track = new WWW(this.trackPath + trackName.Replace(" ", "%20") + ".trk");

        yield return this.track;
        // An HTML head in the body marks an error page served in place of a track.
        if (!string.IsNullOrEmpty(this.track.error) || this.track.text.Contains("<head>") || this.track.text.Contains("<HEAD>"))
        {
            Debug.Log("Error Loading the Track Online. " + track.error);
            errorLoading = true;
        }
        else
        {
            this.trackData = track.bytes;
            this.isTrackLoaded = true;
        }
    }


    IEnumerator GetPS3TracksOnline()
    {
        // Polls once a second until the main list has been published.
        while (!isListLoaded)
        {
            yield return new WaitForSeconds(1);
        }

        isListLoadedPS3 = false;
        errorLoadingPS3 = false;

        {
            string[] trackListPS3 = TrackRepository.Instance.GetPS3TrackList();

            Track tr = new Track();

            WWW page = new WWW(this.serverURLPS3);
            yield return page;

            if (!string.IsNullOrEmpty(page.error) || page.text.Contains("</"))
            {
                if (trackListPS3 == null)
                {
                    trackListPS3 = new string[0];
                }
                isOfflinePS3 = true;
            }
            else
            {
                this.trackPathPS3 = page.text;
                
                page = new WWW(trackPathPS3 + "tracks.txt");

                yield return page;

                if (!string.IsNullOrEmpty(page.error) || page.text.Contains("</"))
                {
                    if (trackListPS3 == null)
                    {
                        trackListPS3 = new string[0];
                    }
                    isOfflinePS3 = true;
                }
                else
                {
                    this.isListLoadedPS3 = false;
                    trackListPS3 = Regex.Split(page.text, "\n");
                    System.IO.File.Delete(tr.GetPS3DirectoryPath() + "/tracks.txt");
                    System.IO.File.WriteAllText(tr.GetPS3DirectoryPath() + "/tracks.txt", page.text);
                }
            }

            TrackRepository.Instance.ProcessTrackListPs3(trackListPS3);
        }

        while (!TrackRepository.Instance.IsTaskPs3Complete)
        {
            yield return null;
        }

        GUISettingss.ps3TrackList = TrackRepository.Instance.TrackListPs3;

        this.isListLoadedPS3 = true;
    }


    public virtual IEnumerator DownloadPS3Track(string trackName)
    {
        if (isOfflinePS3)
        {
            errorLoadingPS3 = true;
            yield break;
        }

        // Shares isTrackLoaded, trackData and track with DownloadTrack; only the error flag is
        // kept separate.
        isTrackLoaded = false;
        errorLoadingPS3 = false;
        this.track = new WWW(this.trackPathPS3 + trackName.Replace(" ", "%20") + ".trk");

        yield return this.track;

        if (!string.IsNullOrEmpty(this.track.error) || this.track.text.Contains("<head>") || this.track.text.Contains("<HEAD>"))
        {
            Debug.Log("Error Loading the Track Online");
            errorLoadingPS3 = true;
        }
        else
        {
            this.trackData = this.track.bytes;
            this.isTrackLoaded = true;
        }
    }
}
