/*
 * Records the times of crash sounds and replays the clip at those times during playback.
 * InitScript binds the component to the Recorder.Instance.CrashSounds list, its AudioSource and
 * the clip. Update follows the Recorder.Instance flags the same way the other recorded components
 * do.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecordedCrash : MonoBehaviour
{
	private List<CrashedSoundData> frameData;
	private int latestFrame;

	private float audioVol;

	private AudioSource mySource;
	private AudioClip myClip;

	// Use this for initialization
	private void Start()
	{
		if (!Recorder.replay)
		{
			Destroy(this);
		}

	}

	// Update is called once per frame
	public void Update()
	{
		if (Recorder.Instance.IsRestart)
		{
			// This is the list shared through Recorder.Instance.CrashSounds, so it is emptied for
			// every holder.
			frameData.Clear();
			latestFrame = 0;
		}
		else if (Recorder.Instance.IsPause)
		{
			return;
		}
		else if (Recorder.Instance.IsStopping)
		{
			latestFrame = 0;
		}
		else if (Recorder.Instance.IsPlayback)
		{
			PlayFrameData(Time.time - Recorder.Instance.StartTime);
		}
	}

	public void InitScript(AudioClip theClip, float audioVol)
	{
		frameData = Recorder.Instance.CrashSounds;
		// This count is overwritten just below, so playback always starts from the first entry.
		latestFrame = frameData.Count;

		mySource = GetComponent<AudioSource>();
		myClip = theClip;
		latestFrame = 0;
		this.audioVol = audioVol;
	}

	public void RecordSoundData()
	{
		frameData.Add(new CrashedSoundData(Time.time - Recorder.Instance.StartTime));
	}

	private void PlayFrameData(float timefr)
	{
		// With sound off, latestFrame does not advance, so no entries are used up.
		if (!Recorder.Instance.WillPlaySound)
		{
			return;
		}
		
		// At most one crash sound plays per frame, even when several are due.
		if (frameData.Count > latestFrame && timefr >= frameData[latestFrame].timefr)
		{
			latestFrame++;
			mySource.PlayOneShot(myClip, audioVol);
		}
	}
}
