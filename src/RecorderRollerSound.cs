/*
 * Records and replays a looping roller sound. While Recorder is recording, each Update in which
 * latestFrame lags Recorder.Instance.CurrentFrame samples whether the source is playing and its
 * pitch. During playback, PlayFrameData walks these samples and eases the pitch toward each stored
 * value. The list is private and created by InitScript, which must run before Update. latestFrame
 * is both the recorded-sample counter and the playback cursor.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecorderRollerSound : MonoBehaviour 
{
    private bool isRecording;
    private List<RollerSoundData> framesData;
    private RollerSoundData tempData;

    private AudioSource mySource;
    private float mVolume;

    private int latestFrame;

    private bool isPlayback;

    void Start()
    {
        if (!Recorder.replay)
        {
            Destroy(this);
            return;
        }
    }

    public void InitScript(float theVolume)
    {
        framesData = new List<RollerSoundData>();
        // Sentinel: not playing, pitch 100, which is 1.0.
        framesData.Add(new RollerSoundData(0, false, 100));

        this.mVolume = theVolume;
        mySource = GetComponent<AudioSource>();

        isPlayback = false;
    }

    public void Update()
    {
        if (Recorder.Instance.IsPause)
        {
            mySource.Pause();
            return;
        }

        if (Recorder.Instance.IsStopping)
        {
            latestFrame = 0;
            mySource.Stop();
            mySource.pitch = 1;
            isPlayback = false;
            return;
        }

        if (Recorder.Instance.IsRestart)
        {
            isRecording = false;
            framesData.Clear();
            framesData.Add(new RollerSoundData(0, false, 100));
            latestFrame = 1;
            isPlayback = false;

            return;
        }

        if (Recorder.Instance.IsPlayback)
        {
            if (!isPlayback)
            {
                isPlayback = true;
                latestFrame = 0;
            }

            PlayFrameData(Time.time - Recorder.Instance.StartTime);
            return;
        }

        if (Recorder.Instance.IsRecording)
        {
            // RecordTimeFrame increments latestFrame for each sample it adds, keeping about one
            // sample per Recorder frame.
            if (latestFrame < Recorder.Instance.CurrentFrame)
            {
                RecordTimeFrame(Time.time - Recorder.Instance.StartTime);
            }
        }
    }

    public void RecordTimeFrame(float timefr)
    {
        // The first call only arms recording and re-seeds the list; no sample is taken until the
        // next call.
        if (!isRecording)
        {
            isRecording = true;
            framesData.Clear();
            framesData.Add(new RollerSoundData(0, false, 100));
            return;
        }

        if (isRecording)
        {
            tempData = new RollerSoundData(timefr, mySource.isPlaying, FloatToByte(mySource.pitch));
            framesData.Add(tempData);
            latestFrame++;
        }
    }

    private float elapsed, interval, t, tempPitch;

    public void PlayFrameData(float timefr)
    {
        if (!Recorder.Instance.WillPlaySound)
        {
            return;
        }

        // At most one sample is consumed per call.
        if (framesData.Count > latestFrame + 1)
        {
            if (timefr >= framesData[latestFrame + 1].timefr)
            {
                latestFrame++;
            }
        }

        if (framesData.Count > latestFrame)
        {
            if (!framesData[latestFrame].isInPlay)
            {
                mySource.Stop();
                return;
            }

            if (framesData[latestFrame].isInPlay && !mySource.isPlaying)
            {
                mySource.Play();
            }

            // The first sample measures its interval from time 0.
            if (latestFrame == 0)
            {
                elapsed = timefr;
                interval = framesData[latestFrame].timefr;
            }
            else
            {
                // Otherwise elapsed and interval are measured from the previous sample.
                elapsed = timefr - framesData[latestFrame - 1].timefr;
                interval = framesData[latestFrame].timefr - framesData[latestFrame - 1].timefr;
            }

            // Fraction of the way through the current frame, e.g. 0.25 s into a 0.5 s gap gives
            // 0.5; it can exceed 1 or divide by zero when interval is 0.
            t = elapsed / interval;

            mySource.volume = mVolume;
            // Mathf.Lerp clamps t to 0..1, so once the interval has passed the pitch snaps to the
            // target. Lerping from the current pitch each frame makes it converge.
            mySource.pitch = Mathf.Lerp(mySource.pitch, ByteToFloat(framesData[latestFrame].sPitch), t);
        }
    }

    private byte FloatToByte(float thePitch)
    {
        // Truncates, e.g. a pitch of 1.257 becomes 125.
        return (byte)(thePitch * 100);
    }

    private float ByteToFloat(byte thePitch)
    {
        tempPitch = thePitch;
        return tempPitch * 0.01f;
    }
}
