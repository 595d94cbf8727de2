/*
 * Records and replays one-shot sounds for an animated object as timed AnimatedSoundData events
 * (clip index, plus volume and pitch stored as hundredths in a byte). The two-argument InitScript
 * binds the list to Recorder.Instance.SoundTable under the object's name, so recordings persist in
 * Recorder. The three-argument overload uses a private list and a fixed volume. RecordSoundData
 * appends events, and during playback Update calls PlayFrameData, which fires at most one event
 * per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimatedSoundData
{
    public float timefr;
    public byte soundIndex;
    public byte volume;
    public byte pitch;

    /// <summary>
    /// Volume and pitch stay 0 here, so outside fixed-volume mode such an entry plays at pitch 0
    /// and volume 0.
    /// </summary>
    public AnimatedSoundData(float timefr, int soundIndex)
    {
        this.timefr = timefr;
        this.soundIndex = (byte)soundIndex;
    }

    public AnimatedSoundData(float timefr, int soundIndex, byte volume, byte pitch)
    {
        this.timefr = timefr;
        this.soundIndex = (byte)soundIndex;
        this.volume = volume;
        this.pitch = pitch;
    }
}

public class RecordedAnimatedObject : MonoBehaviour 
{
    private List<AnimatedSoundData> frameData;
    private AnimatedSoundData tempData;

    private int latestFrame;

    private float audioVol;

    private AudioSource mySource;
    private AudioClip[] clips;

    private bool isFixedVolume;

    public void Update()
    {
        if (Recorder.Instance.IsRestart)
        {
            // On restart the list is cleared and re-seeded with the sentinel, and the cursor
            // rewinds.
            frameData.Clear();
            frameData.Add(new AnimatedSoundData(0, 0));
            latestFrame = 0;

            return;
        }

        if (Recorder.Instance.IsPause)
        {
            return;
        }

        if (Recorder.Instance.IsStopping)
        {
            // Rewinding here makes the next playback start from the sentinel.
            latestFrame = 0;
            return;
        }

        if (Recorder.Instance.IsPlayback)
        {
            PlayFrameData(Time.time - Recorder.Instance.StartTime);
        }

    }

    /// <summary>
    /// Initializes the script.
    /// </summary>
    /// <param name="clip1">Clip1.</param>
    /// <param name="clip2">Clip2.</param>
    public void InitScript(AudioClip clip1, AudioClip clip2)
    {
        string name = gameObject.name;

        // Objects under a root named "Moto2" get their own key, e.g. "Wheel" becomes "Wheel_2".
        if (transform.root.name.Equals("Moto2"))
        {
            name += "_2";
        }

        if (!Recorder.Instance.SoundTable.ContainsKey(name))
        {
            Recorder.Instance.SoundTable[name] = new List<AnimatedSoundData>();
        }

        frameData = Recorder.Instance.SoundTable[name];

        // A sentinel is appended on every call, even when the list already exists. The entry at
        // the cursor is never played; only the next one is, once its time is reached.
        frameData.Add(new AnimatedSoundData(0, 0));

        mySource = GetComponent<AudioSource>();
        clips = new AudioClip[] { clip1, clip2 };
        latestFrame = 0;

        isFixedVolume = false;
    }

    public void InitScript(AudioClip clip1, AudioClip clip2, float audioVol)
    {
        frameData = new List<AnimatedSoundData>();

        frameData.Add(new AnimatedSoundData(0, 0));

        mySource = GetComponent<AudioSource>();
        clips = new AudioClip[] { clip1, clip2 };
        latestFrame = 0;

        this.audioVol = audioVol;

        isFixedVolume = true;
    }

    /// <summary>
    /// Records the sound data.
    /// </summary>
    /// <param name="timefr">Relative time for the frame.</param>
    /// <param name="soundIndex">index of the sound emited.</param>
    public void RecordSoundData(float timefr, int soundIndex)
    {
        // The caller supplies timefr, and playback compares it with Time.time - StartTime, so it
        // must use that clock.
        tempData = new AnimatedSoundData(timefr, soundIndex);
        frameData.Add(tempData);
    }

    public void RecordSoundData(float timefr, int soundIndex, float volume, float pitch)
    {
        tempData = new AnimatedSoundData(timefr, soundIndex, FloatToByte(volume), FloatToByte(pitch));
        frameData.Add(tempData);
    }

    /// <summary>
    /// Plays the frame data.
    /// </summary>
    /// <param name="timefr">Relative time in the moment.</param>
    private void PlayFrameData(float timefr)
    {
        if (!Recorder.Instance.WillPlaySound)
        {
            return;
        }

        if (frameData.Count > latestFrame + 1)
        {
            if (timefr >= frameData[latestFrame + 1].timefr)
            {
                latestFrame++;

                if (isFixedVolume)
                {
                    // Fixed-volume mode ignores the stored volume and pitch and leaves the source
                    // pitch unchanged.
                    mySource.PlayOneShot(clips[frameData[latestFrame].soundIndex], audioVol);
                }
                else
                {
                    // The pitch stays on the source and also applies to any later one-shots.
                    mySource.pitch = ByteToFloat(frameData[latestFrame].pitch);
                    mySource.PlayOneShot(clips[frameData[latestFrame].soundIndex], ByteToFloat(frameData[latestFrame].volume));
                }
            }
        }
    }


    private byte FloatToByte(float fValue)
    {
        // Truncates to hundredths, e.g. 0.757 becomes 75; only 0 to 2.55 fits in a byte.
        return (byte)(fValue * 100);

    }

    private float ByteToFloat(byte bValue)
    {
        // 75 becomes 0.75.
        return bValue * 0.01f;
    }
}
