/*
 * Replays a motorcycle's engine audio from timestamped events kept in a list owned by Recorder
 * (Sounds for player 1, Sounds2 for player 2). AddFrameData appends events timed relative to
 * Recorder.Instance.StartTime. Update checks Recorder's flags in a fixed priority order: ended,
 * restart, pause, stopping, then playback. During playback it calls PlayFrameData, which moves the
 * cursor latestFrame forward as playback time passes each entry. InitScript must run before
 * Update, because it sets framesData and mySource.
 */
using System.Collections.Generic;
using UnityEngine;

public class MotoSoundData
{
    public float timeFr;
    public bool isOnPlay;
    public byte clipNumber;
    public float startTime;

    /// <summary>
    /// The cast keeps only the low 8 bits, so clip numbers above 255 wrap.
    /// </summary>
    public MotoSoundData(float timeFr, bool isOnPlay, int clipNumber, float startTime)
    {
        this.timeFr = timeFr;
        this.isOnPlay = isOnPlay;
        this.clipNumber = (byte)clipNumber;
        this.startTime = startTime;
    }
}

public class RecordMotoSound : MonoBehaviour 
{
    private List<MotoSoundData> framesData;
    private MotoSoundData tempData;

    private AudioClip[] clips;
    private int currentClip;

    private AudioSource mySource;
    private float sVolume;

    private int latestFrame;
    private int playerNumber;

    private bool isPlayback;
    private bool isPlayPaused;

    private bool isInGame;

    void Start()
    {
        if (!Recorder.replay)
        {
            Destroy(this);
            return;
        }
    }

    public void InitScript(AudioClip clip1, AudioClip clip2, AudioClip clip3,  float theVolume)
    {
        // Any object name containing "2" selects player 2, e.g. "Moto2" gives 2.
        playerNumber = gameObject.name.Contains("2") ? 2 : 1;

        framesData = playerNumber == 1 ? Recorder.Instance.Sounds : Recorder.Instance.Sounds2;
        // Taken before the sentinel is appended, so the cursor points at that sentinel even when
        // the shared list already holds entries.
        latestFrame = framesData.Count;

        // Silent sentinel at time 0, so the first real event is the one after the cursor.
        framesData.Add(new MotoSoundData(0, false, 0, 0));

        clips = new AudioClip[] { clip1, clip2, clip3 };
        sVolume = theVolume;
        mySource = GetComponent<AudioSource>();
    }

    public void AddFrameData(bool onPlay, int cNumber, float startTime)
    {
        // A StartTime of 0 is treated as recording not started, and the event is dropped.
        if (Recorder.Instance.StartTime == 0)
        {
            return;
        }

        framesData.Add(new MotoSoundData(Time.time - Recorder.Instance.StartTime, onPlay, cNumber, startTime));
    }

    public void Update()
    {
        if (Recorder.Instance.IsPlaybackEnded)
        {
            mySource.Stop();
            return;
        }

        if (Recorder.Instance.IsRestart)
        {
            // The shared list is emptied and re-seeded with the sentinel, so events from before
            // the restart are lost.
            framesData.Clear();
            framesData.Add(new MotoSoundData(0, false, 0, 0));

            mySource.Stop();
            latestFrame = 0;
            isPlayback = false;
            isPlayPaused = false;
            // Live play uses a Doppler level of 0.55, while playback sets it to 0 on entry.
            mySource.dopplerLevel = 0.55f;

            return;
        }

        if (Recorder.Instance.IsPause)
        {
            // isPlayPaused is set only if audio was actually playing, so a resume only calls Play
            // when a clip was cut off mid-play.
            if (mySource.isPlaying)
            {
                mySource.Pause();
                isPlayPaused = true;
            }

            return;
        }

        if (Recorder.Instance.IsStopping)
        {
            latestFrame = 0;
            isPlayback = false;
            isPlayPaused = false;
            mySource.Stop();
            mySource.clip = null;
            return;
        }

        if (Recorder.Instance.IsPlayback)
        {
            if (!isPlayback)
            {
                // On the first playback frame the cursor rewinds to the sentinel.
                latestFrame = 0;
                mySource.Stop();
                isPlayback = true;

                mySource.dopplerLevel = 0;
            }


            if (isPlayPaused)
            {
                mySource.Play();
                isPlayPaused = false;
                // The resume frame does not advance the cursor; that waits for the next Update.
                return;
            }

            PlayFrameData(Time.time - Recorder.Instance.StartTime);
            return;
        }

    }

    public void PlayFrameData(float timefr)
    {
        if (!Recorder.Instance.WillPlaySound)
        {
            return;
        }

        // At most one entry is consumed per call, so several events inside one frame take several
        // frames to catch up.
        if (framesData.Count > latestFrame + 1)
        {
            if (timefr >= framesData[latestFrame + 1].timeFr)
            {
                latestFrame++;

                if (!framesData[latestFrame].isOnPlay)
                {
                    mySource.Stop();
                    return;
                }

                // A new clip starts at its recorded offset; the time is set after Play.
                if (!mySource.isPlaying && framesData[latestFrame].isOnPlay)
                {
                    currentClip = framesData[latestFrame].clipNumber;
                    mySource.clip = clips[currentClip];
                    mySource.volume = sVolume;

                    try
                    {
                        mySource.Play();
                    }
                    catch
                    {
                        // Ignore exception
                    }

                    mySource.time = framesData[latestFrame].startTime;
                    return;
                }

                // While audio is already playing, only a change of clip number restarts playback,
                // and a repeated clip number keeps running.
                if (currentClip != framesData[latestFrame].clipNumber)
                {
                    currentClip = framesData[latestFrame].clipNumber;
                    mySource.clip = clips[currentClip];
                    mySource.volume = sVolume;

                    try
                    {
                        mySource.Play();
                    }
                    catch
                    {
                        // Ignore
                    }

                    mySource.time = framesData[latestFrame].startTime;
                }
            }
        }
    }
}
