/*
 * Plays background music picked at random from a server song list, and caches each song file on
 * disk so that play can go on from the cache when offline. Start picks a cache folder for the
 * platform and starts PlaySongs. PlaySongs waits out the Splash scene, runs GetSongsInfo to fetch
 * the audio base URL and the list, then runs GetNewSong again and again to load a clip and play it
 * for its listed duration. The coroutines share the status string and fields such as songs,
 * theurl, offline and tduration: each step sets status, and PlaySongs polls it.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class RadioStation : MonoBehaviour
{
    /// <summary>
    /// Shared progress flag: "" while a step is pending, "loaded" or "failed" after GetSongsInfo,
    /// "downloading" once GetNewSong has put a clip on the AudioSource or "failed" if it could not,
    /// and "playing" once PlaySongs starts the clip.
    /// </summary>
    string status = "";
    /// <summary>
    /// Holds the whole song lines already picked. The list is cleared once every line that can be
    /// picked has been played, so the cycle starts again.
    /// </summary>
    List<string> playedSongs = new List<string>();
    string song = "";
    /// <summary>
    /// Cache file name of the current song: its first field with spaces removed, plus ext.
    /// </summary>
    string songfilename = "";
    /// <summary>
    /// Raw song list text, one song per line with at least three comma fields; it comes from the
    /// server or from the cached songs.txt.
    /// </summary>
    string songs = "";
    string ext = ".mp3";
    /// <summary>
    /// Seconds PlaySongs waits after starting a clip before it fetches the next one, parsed from
    /// the line's third field.
    /// </summary>
    float tduration = 0;
    /// <summary>
    /// Text file whose contents become theurl, the base that song file names are appended to.
    /// </summary>
    string audioURL = "https://media.example/audio/mmotorbikeurl.txt";
    string songsURL = "https://media.example/audio/motorbikesongs.txt";
    string gameName = "Motorbike";
    string songspath = "";
    /// <summary>
    /// Joins songspath to file names; only the Windows branches in Start change it to a backslash.
    /// </summary>
    string separator;
    /// <summary>
    /// True when songs must come from the cache alone; PlaySongs decides this after the list fetch.
    /// </summary>
    bool offline;
    string theurl;
    /// <summary>
    /// Kept in a field so that OnApplicationQuit can dispose of a request that is still running.
    /// </summary>
    private UnityWebRequest www;


    void Awake()
    {
        // Keeps the radio alive across scene loads, so a song keeps playing while PlaySongs and
        // Update react to scene names.
        DontDestroyOnLoad(transform.gameObject);
    }


    void Start()
    {
        // Mac Editor
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            songspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/" + gameName + "/Songs";
            if (!Directory.Exists(songspath))
            {
                Directory.CreateDirectory(songspath);
            }
        }
        offline = false;
        separator = "/";

        // MacOSX
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            songspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/" + gameName + "/Songs";
            if (!Directory.Exists(songspath))
            {
                Directory.CreateDirectory(songspath);
            }
        }

        // iOS
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS keeps songs under Library/Caches in the personal folder.
            songspath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Library/Caches") + "/" + gameName + "/Songs";
            if (!Directory.Exists(songspath))
            {
                Directory.CreateDirectory(songspath);
            }
        }

        // visionOS
        if (Application.platform == RuntimePlatform.VisionOS)
        {
            songspath = Application.persistentDataPath + "/Songs";
            if (!Directory.Exists(songspath))
            {
                Directory.CreateDirectory(songspath);
            }
        }

        // Android
        if (Application.platform == RuntimePlatform.Android)
        {
            songspath = Application.persistentDataPath + "/Songs";
            if (!Directory.Exists(songspath))
            {
                Directory.CreateDirectory(songspath);
            }
        }



        // Windows Player Standalone
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            // The data path is rewritten with backslashes to match the Windows separator.
            string path = Application.dataPath;
            path = path.Replace("/", "\\");
            songspath = path + "\\Songs";
            separator = "\\";
            // CreateDirectory leaves an existing folder as it is, so no Exists check is needed
            // first.
            System.IO.Directory.CreateDirectory(songspath);
            System.IO.File.SetAttributes(songspath, System.IO.File.GetAttributes(songspath) | FileAttributes.Hidden); // ADD HIDDEN ATTRIBUTE
        }

        // Windows Editor
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            string path = Application.dataPath;
            path = path.Replace("/", "\\");
            songspath = path + "\\Songs";
            separator = "\\";
            System.IO.Directory.CreateDirectory(songspath);
            System.IO.File.SetAttributes(songspath, System.IO.File.GetAttributes(songspath) | FileAttributes.Hidden); // ADD HIDDEN ATTRIBUTE
        }


        // Windows Store App
        if (Application.platform == RuntimePlatform.WSAPlayerX86 || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerARM)
        {
            string path = Application.persistentDataPath;
            path = path.Replace("/", "\\");
            songspath = path + "\\Songs";
            separator = "\\";
            System.IO.Directory.CreateDirectory(songspath);
            System.IO.File.SetAttributes(songspath, System.IO.File.GetAttributes(songspath) | FileAttributes.Hidden); // ADD HIDDEN ATTRIBUTE
        }

        // Linux
        if (Application.platform == RuntimePlatform.LinuxPlayer)
        {
            songspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/" + gameName + "/Songs";

            if (!Directory.Exists(songspath))
            {
                Directory.CreateDirectory(songspath);
            }
        }

        // Started only after songspath is set, because the coroutines read and write files there.
        StartCoroutine(PlaySongs());
    }


    IEnumerator PlaySongs()
    {
        while (SceneManager.GetActiveScene().name == "Splash")
        {
            // WaitForSeconds counts scaled time, so multiplying by Time.timeScale keeps the wait
            // near one real second: at timeScale 0.5 it waits 0.5 scaled seconds.
            yield return new WaitForSeconds(1.0f * Time.timeScale);
        }

        StartCoroutine(GetSongsInfo());

        // Gives GetSongsInfo up to 10 seconds, scaled the same way, to set status; if status is
        // still pending after that, the radio goes offline.
        float starttime = Time.time;
        while (status == "" && Time.time - starttime < 10.0f * Time.timeScale)
        {
            yield return null;
        }
        if (status == "failed" || Time.time - starttime >= 10.0f * Time.timeScale)
        {
            offline = true;
        }

        // Only a local-area connection counts as online, so mobile data uses the cache alone; a
        // failed or late list keeps the radio offline.
        if (offline || Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            offline = true;
        }
        else
        {
            offline = false;
        }

        StartCoroutine(GetNewSong());

        // Waits for the first GetNewSong; if it fails, this coroutine ends and nothing plays for
        // the rest of the run.
        while (status == "")
        {
            yield return null;
        }
        if (status == "failed")
        {
            yield break;
        }


        while (true)
        {
            // A clip plays only when it is fully loaded and status is "downloading"; status then
            // becomes "playing", so the same clip is not started again.
            if (song != "" && GetComponent<AudioSource>().clip.loadState == AudioDataLoadState.Loaded && status == "downloading")
            {
                yield return new WaitForSeconds(3.0f * Time.timeScale);
                // If volumeBG is 0 the song is not played and status stays "downloading", so the
                // check repeats after every three-second wait until the volume is raised.
                if (GUISettingss.volumeBG > 0)
                {
                    GetComponent<AudioSource>().Play();
                    status = "playing";
                    // For example, a third field of 215 waits 215 seconds; GetNewSong then resets
                    // status to "" until the next clip is ready.
                    yield return new WaitForSeconds(tduration * Time.timeScale);
                    StartCoroutine(GetNewSong());
                }
            }

            yield return null;
        }
    }


    void Update()
    {
        // Only in the Settings scene does the volume follow volumeBG every frame, at the same half
        // scale GetNewSong uses.
        if (SceneManager.GetActiveScene().name == "Settings")
        {
            GetComponent<AudioSource>().volume = GUISettingss.volumeBG * 0.5f;
        }
    }


    IEnumerator GetSongsInfo()
    {
        // Clears the current song so that PlaySongs does not take an old clip as ready.
        song = "";
        songfilename = "";
        tduration = 0;

        //links of audio files
        UnityWebRequest urlsongs = UnityWebRequest.Get(audioURL);
        yield return urlsongs.SendWebRequest();
        // If either request fails, status becomes "failed", and PlaySongs turns that into offline
        // mode.
        if (urlsongs.isNetworkError || urlsongs.isHttpError)
        {
            status = "failed";
            urlsongs.Dispose();
            yield break;
        }
        else
        {
            theurl = urlsongs.downloadHandler.text;
            theurl = theurl.Replace("http:", "https:");
        }

        urlsongs.Dispose();

        //the list of songs
        UnityWebRequest getsongs = UnityWebRequest.Get(songsURL);
        yield return getsongs.SendWebRequest();
        if (getsongs.isNetworkError || getsongs.isHttpError)
        {
            status = "failed";
            getsongs.Dispose();
            yield break;
        }
        else
        {
            songs = getsongs.downloadHandler.text;
            // Saves the received bytes as songs.txt, which GetNewSong reads when it is offline or
            // has no list.
            File.WriteAllBytes(songspath + separator + "songs.txt", getsongs.downloadHandler.data);
        }

        getsongs.Dispose();


        // An empty list counts as a failure even when both requests succeeded.
        if (songs != "")
        {
            status = "loaded";
        }
        else
        {
            status = "failed";
        }

    }


    IEnumerator GetNewSong()
    {
        status = "";

        if (offline || songs == "")
        {
            if (File.Exists(songspath + separator + "songs.txt"))
            {
                UnityWebRequest www = UnityWebRequest.Get("file://" + songspath + separator + "songs.txt");
                yield return www.SendWebRequest();
                songs = www.downloadHandler.text;
                www.Dispose();

                // The folder must hold songs.txt and at least two other files: songs.txt plus one
                // song is 2 files, and that fails.
                if (Directory.GetFiles(songspath).Length < 3)
                {
                    status = "failed";
                    yield break;
                }
            }
            else
            {
                status = "failed";
                yield break;
            }
        }

        // Lines are split on newline; a trailing empty line has fewer than three fields, so the
        // loop below never accepts it.
        string[] songLines = songs.Split("\n"[0]);
        // This local holds the whole line; the field song is set later from its first comma field
        // only.
        string song = songLines[Random.Range(0, songLines.Length)];
        string[] valores = song.Split(","[0]);
        string songnumber = valores[0].Replace(" ", "");
        // Example: the line " 12,x,215" gives songnumber "12" and file name "12.mp3".
        songfilename = songnumber + ext;

        // Redraws until it finds an unplayed line with its three fields, and offline also needs the
        // file to be cached. It yields on each try so the frame is not blocked.
        while (played(song) || valores.Length < 3 || (offline && !File.Exists(songspath + separator + songfilename)))
        {
            // Each try draws again from the whole list, so the same rejected line can come up more
            // than once.
            song = songLines[Random.Range(0, songLines.Length)];
            valores = song.Split(","[0]);
            songnumber = valores[0].Replace(" ", "");
            songfilename = songnumber + ext;
            yield return null;
        }

        // The whole line is recorded, so two lines with the same number but other different fields
        // count as two songs.
        playedSongs.Add(song);


        // Once every line that the loop above can pick has been played, the cycle starts again.
        if (System.Array.FindAll(songLines, line => line.Split(","[0]).Length > 2 && (!offline || File.Exists(songspath + separator + line.Split(","[0])[0].Replace(" ", "") + ext))).Length == playedSongs.Count)
        {
            // Example: with four pickable lines, the fourth pick brings playedSongs to 4 and
            // clears it, so the next call may pick any of them again.
            playedSongs.Clear();
        }

        this.song = valores[0];
        if (valores.Length < 2)
        {
            yield return null;
        }

        // The third field is the play time in whole seconds; int.Parse throws if it is not a
        // number.
        tduration = int.Parse(valores[2]);

        if (!File.Exists(songspath + separator + songfilename))
        {
            this.www = UnityWebRequestMultimedia.GetAudioClip(theurl + songfilename, ext == ".mp3" ? AudioType.MPEG : AudioType.OGGVORBIS);

            yield return this.www.SendWebRequest();

            while (!this.www.isDone)
            {
                yield return new WaitForSeconds(0.5f * Time.timeScale);
            }

            // The cached file holds each byte inverted with ~; the cached branch below inverts the
            // bytes again to get back the audio before loading it.
            byte[] data = this.www.downloadHandler.data;
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (byte)~data[i];
            }

            // Only successful downloads are written, so a failed response is never cached, nor played.
            if (!this.www.isNetworkError && !this.www.isHttpError)
            {
                File.WriteAllBytes(songspath + separator + songfilename, data);
            }
            else
            {
                status = "failed";
                this.www.Dispose();
                yield break;
            }
        }
        else
        {
            // For a cached song, its bytes are read, inverted back, written to a Temp file, and
            // the clip is loaded from that file.
            this.www = UnityWebRequestMultimedia.GetAudioClip("file://" + songspath + separator + songfilename, ext == ".mp3" ? AudioType.MPEG : AudioType.OGGVORBIS);

            yield return this.www.SendWebRequest();

            byte[] data = this.www.downloadHandler.data;
            // This first request only reads bytes, so it is disposed before this.www is reused for
            // the clip.
            this.www.Dispose();
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (byte)~data[i];
            }
            File.WriteAllBytes(songspath + separator + "Temp" + ext, data);

            this.www = UnityWebRequestMultimedia.GetAudioClip("file://" + songspath + separator + "Temp" + ext, ext == ".mp3" ? AudioType.MPEG : AudioType.OGGVORBIS);

            yield return this.www.SendWebRequest();

            File.Delete(songspath + separator + "Temp" + ext);
        }


        // Both branches leave the clip request in this.www, so one GetContent call serves both.
        GetComponent<AudioSource>().clip = DownloadHandlerAudioClip.GetContent(this.www);
        GetComponent<AudioSource>().volume = GUISettingss.volumeBG * 0.5f;

        // Tells PlaySongs that a loaded clip is waiting to play.
        status = "downloading";
        this.www.Dispose();
    }


    /// <summary>
    /// Compares whole song lines.
    /// </summary>
    bool played(string songLine)
    {
        bool found = false;
        if (playedSongs == null)
        {
            return found;
        }

        // Linear scan over every played line; it keeps going after a match, which does not change
        // the result.
        for (int i = 0; i < playedSongs.Count; i++)
        {
            if (playedSongs[i] == songLine)
            {
                found = true;
            }
        }
        return found;
    }


    void OnApplicationQuit()
    {
        // Disposes of any audio request still held at quit; it is null-conditional because no song
        // may have loaded yet.
        this.www?.Dispose();
    }

}
