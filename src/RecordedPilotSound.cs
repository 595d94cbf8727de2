/*
 * Records the times at which rider clips are triggered and plays the same clips again during
 * replay. InitScript must run before Update: it picks Recorder's RiderSounds list when the root
 * name lacks "2" and RiderSounds2 otherwise, then adds a time-0 entry with clip -1. AddFrameData
 * appends triggers stamped with seconds since StartTime, and Update drives PlayFrameData while the
 * recorder is in playback.
 */
using UnityEngine;
using System.Collections.Generic;

public class RiderSoundData {
	public float timeFr;
	public sbyte clipNumber;
	
	public RiderSoundData(float timeFr, int clipNumber){
		this.timeFr = timeFr;
		this.clipNumber = (sbyte)clipNumber;
	}
}
public class RecordedPilotSound : MonoBehaviour {

	private List<RiderSoundData> framesData;
	private AudioClip[] clips;

	private int currentClip;
	
	private AudioSource mySource;
	
	private int latestFrame;
	
	private int playerNumber;
	
	private float myVolume;

	private bool isPlayback;
	private bool isPlayPaused;

	void Start () {
		if (!Recorder.replay) {
			Destroy(this);
		}
	}
	public void InitScript(AudioClip[] clips, float theVolume){
		playerNumber = (transform.root.name.Contains("2")) ? 2 : 1;
		framesData = (playerNumber == 1) ? Recorder.Instance.RiderSounds : Recorder.Instance.RiderSounds2;
		latestFrame = framesData.Count;
		// Index 0 stays a placeholder: PlayFrameData always checks latestFrame + 1, so the first
		// real trigger sits at index 1.
		framesData.Add(new RiderSoundData(0f, -1));
		this.clips = clips;
		mySource = GetComponent<AudioSource>();
		myVolume = theVolume;
	}
	public void AddFrameData(int cNumber){
		framesData.Add(new RiderSoundData(Time.time - Recorder.Instance.StartTime, cNumber));
	}
	public void Update(){
		if (Recorder.Instance.IsPlaybackEnded) {
			mySource.Stop();
			return;
		}
		if (Recorder.Instance.IsRestart) {
			framesData.Clear();
			framesData.Add(new RiderSoundData(0f, -1));
			mySource.Stop ();
			latestFrame = 0;
			isPlayback = false;
			isPlayPaused = false;
			mySource.dopplerLevel = 0.55f;
			return;
		}
		if (Recorder.Instance.IsPause) {
			// The pause is noted only if a clip was sounding; the first playback Update after it
			// then skips one frame of replay.
			if(mySource.isPlaying){
				isPlayPaused = true;
			}
			return;
		}
		if (Recorder.Instance.IsStopping) {
			latestFrame = 0;
			isPlayback = false;
			isPlayPaused = false;
			mySource.Stop ();
			return;
		}
		if (Recorder.Instance.IsPlayback) {
			if(!isPlayback){
				latestFrame = 0;
				mySource.Stop ();
				isPlayback = true;
				mySource.dopplerLevel = 0f;
			}
			if(isPlayPaused){
				isPlayPaused = false; 
				return;
			}
			PlayFrameData(Time.time - Recorder.Instance.StartTime);
			return;
		}
	}
	public void PlayFrameData(float timefr){
		if(!Recorder.Instance.WillPlaySound){
			return;
		}
		// Only one entry is consumed per call. Example: with entries at 0 s (-1), 1.2 s (clip 3)
		// and 2.0 s (-1), at 1.3 s the cursor moves from 0 to 1 and clip 3 plays; at 2.1 s it
		// moves to 2 and the source stops.
		if (framesData.Count > latestFrame + 1 && timefr >= framesData[latestFrame +1].timeFr) {
			latestFrame = latestFrame +1;
			if(framesData[latestFrame].clipNumber < 0){
				mySource.Stop();
				return;
			}
			try{
				mySource.PlayOneShot(clips[framesData[latestFrame].clipNumber], myVolume);
			}
			catch(System.Exception){
				Debug.Log (framesData[latestFrame].clipNumber);
				Debug.Log (clips.Length);
			}
		}
	}
}
