/*
 * During play in the Game scene, each collision fast enough along the contact normal plays the
 * terrain's obstacle clip at a random pitch and appends its time since recording start, pitch and
 * volume to a list. On replay the list is copied once into an array, and each frame Update hands
 * the elapsed playback time to PlayFrameData. That method steps latestFrame, a cursor into the
 * array, and plays each entry whose time has come. Index 0 is a placeholder, so playback starts at
 * index 1.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records impact sounds with their times during play and replays them in order on replay.
/// </summary>
public class RecordedSoundNew: MonoBehaviour
{
    /// <summary>
    /// The array copy read on replay; null means it must be rebuilt from the list.
    /// </summary>
    public QuickSoundData[] timesSounded;
    public List<QuickSoundData> timesSoundedArray;
    public QuickSoundData tempSoundData;
    private float theVolume;
    /// <summary>
    /// Index of the last played entry; 0 means only the placeholder has been passed.
    /// </summary>
    private int latestFrame;
    private AudioSource myAudio;
    private bool isIngame;
    private AudioClip obstacleSound;

    /// <summary>
    /// The AudioSource's own clip, played on replay instead of the obstacle sound when isTrailer is
    /// set.
    /// </summary>
    private AudioClip axisSound;
    public bool isTrailer;

    void Start()
    {

        obstacleSound=((TerrainControl) GameObject.Find("Terrains").GetComponent(typeof(TerrainControl))).GetObstacleSound();

        axisSound = this.GetComponent <AudioSource>().clip;

        timesSoundedArray = new List<QuickSoundData>();
        timesSoundedArray.Add(new QuickSoundData(0,0,0));
        timesSounded = null;
        isIngame=Application.loadedLevelName.Equals("Game");
        myAudio = GetComponent<AudioSource>();
    }

    void Update()
    {
        // A restart clears the recorded list, leaving only the zero-time placeholder at index 0.
        if(isIngame && Recorder.Instance.IsRestart)
        {
            timesSoundedArray = new List<QuickSoundData>();
            timesSoundedArray.Add(new QuickSoundData(0,0,0));
            timesSounded = null;
            latestFrame = 0;
        }

        if(GUISettingss.isOnReplay)
        {
            // Collisions are ignored on replay, so a single copy stays current until a restart
            // nulls it.
            if (timesSounded == null)
                timesSounded = timesSoundedArray.ToArray();

            if (Recorder.Instance.IsPause)
                return;

            if (Recorder.Instance.IsStopping)
            {
                // Resetting the cursor makes the next playback start again from the first recorded
                // sound.
                latestFrame = 0;
                return;
            }

            if (Recorder.Instance.IsPlayback)
            {
                // Elapsed time shares Recorder.StartTime as its base with the recorded times, so
                // the two compare directly.
                PlayFrameData(Time.time - Recorder.Instance.StartTime);
            }
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (GUISettingss.isOnReplay) 
        {
            return;
        }

        if (collision.contacts.Length>0) 
        {
            ContactPoint contact = collision.contacts [0];
            // The closing speed is the relative velocity projected onto the contact normal.
            float speedStat = Vector3.Dot(collision.relativeVelocity, contact.normal.normalized);
            // Only impacts faster than 10 along the normal make sound; volume grows 0.02 per unit,
            // so 30 gives 0.4 times the FX volume.
            if (speedStat>10)
            {
                myAudio.pitch=Random.Range(0.7f,1.4f);
                theVolume = GUISettingss.volumeFX*((speedStat-10)*0.02f);
                myAudio.PlayOneShot(obstacleSound, theVolume);
                if(isIngame)
                {
                    tempSoundData = new QuickSoundData(Time.time - Recorder.Instance.StartTime, FloatToByte(myAudio.pitch), FloatToByte(theVolume));
                    timesSoundedArray.Add(tempSoundData);
                }
            }
        }
    }

    public virtual void PlayFrameData(float timefr)
    {
        if (!Recorder.Instance.WillPlaySound) 
        {
            return;
        }

        // Plays at most one stored sound per frame, so events closer together than a frame are
        // delayed.
        if (timesSounded.Length > (latestFrame+1))
        {
            if (timefr >= timesSounded[latestFrame+1].timefr)
            {
                latestFrame++;
                myAudio.pitch = ByteToFloat(timesSounded[latestFrame].sPitch);
                if (isTrailer == true)
                {
                    myAudio.PlayOneShot(axisSound, ByteToFloat(timesSounded[latestFrame].sVolume));
                }else{
                    myAudio.PlayOneShot(obstacleSound, ByteToFloat(timesSounded[latestFrame].sVolume));
                }
                
            }
        }
    }

    public virtual byte FloatToByte(float value)
    {
        // Stores hundredths, so a pitch of 1.25 becomes 125; anything above 2.55 is held at 255 so
        // the cast cannot wrap.
        return (byte)(value > 2.55f ? 255 : (int)(value * 100));
    }
    
    public virtual float ByteToFloat(byte value)
    {
        return value * 0.01f;
    }
}
