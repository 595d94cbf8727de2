/*
 * Samples a bike's particle emitter and rear-wheel AudioSource, recording whether each is running
 * once per recorder frame, and replays those flags on the elapsed clock. Samples live in a list in
 * Recorder.Instance.ParticleTable, keyed by object name, not on the component. Each Update checks
 * the recorder's flags in a fixed order (restart, pause, stopping, playback, recording), and only
 * the first match acts. latestFrame counts recorded samples while recording and is the replay
 * cursor during playback.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecordedParticle : MonoBehaviour {
	
	public ParticleSystem bikeParticleEmitter;
	public bool willPlaySound;
	
	private bool isRecording;
	private bool isPlayback;
	
	private List<ParticleRecordData> framesData;
	private ParticleRecordData tempData;
	private int latestFrame;
	
	private float v1;
	private float v2;
	private float t;
	private Vector3 newVel;
	private float tempVel;

	bool isInGame;
	
	private AudioSource myAudio;


	public void Start(){
		if (!Recorder.replay) {
			Destroy(this);
		}
		string myName = gameObject.name;
		// Objects under the root named "Moto2" get a "_2" suffix, so each bike's same-named
		// emitter gets its own list.
		if(transform.root.name.Equals("Moto2")){
			myName += "_2";
		}

		if (!Recorder.Instance.ParticleTable.ContainsKey(myName)) {
			Recorder.Instance.ParticleTable[myName] = new List<ParticleRecordData>();
		}
		framesData = Recorder.Instance.ParticleTable[myName];

		latestFrame = framesData.Count;
		isInGame = Application.loadedLevelName.Equals("Game");
		myAudio = transform.parent.Find("RearWheel").gameObject.GetComponent<AudioSource>();
		enabled = isInGame;
	}
	public void Update(){
		if(!Recorder.replay){
			return;
		}
		if (!isInGame) {
			return;		
		}
		if (Recorder.Instance.IsRestart) {
			isRecording = false;
			isPlayback = false;
			framesData.Clear();
			latestFrame = 0;
			return;
		}
		if (Recorder.Instance.IsPause) {
			bikeParticleEmitter.Pause();
			if(myAudio.isPlaying){
				myAudio.Pause();
			}
			return;
		}
		if (Recorder.Instance.IsStopping) {
			isPlayback = false;
			latestFrame = 0;
			// With no frame recorded yet the emitter is stopped.
			if(framesData.Count > 0 && framesData[0].isEmitting){
				bikeParticleEmitter.Play();
			}
			else{
				bikeParticleEmitter.Stop(); 
			}
			myAudio.Stop ();
			return;
		}
		if (Recorder.Instance.IsPlayback) {
			if(!isPlayback){
				isPlayback = true;
				latestFrame = 0;
				if(framesData.Count > 0 && framesData[0].isEmitting){
					bikeParticleEmitter.Play();
				}
				else{
					bikeParticleEmitter.Stop();
				}
			}
			PlayFrameData(Time.time - Recorder.Instance.StartTime);
			return;
		} 
		// At most one sample is taken per Update, and only while latestFrame trails the recorder's
		// counter, so the list grows by about one sample per 0.2 s recorder tick.
		if (Recorder.Instance.IsRecording && latestFrame < Recorder.Instance.CurrentFrame) {
			RecordTimeFrame (Time.time - Recorder.Instance.StartTime);
		}
	}
	
	/// <summary>
	/// The first call only sets isRecording and stores nothing, so samples start one call later.
	/// </summary>
	public void RecordTimeFrame(float timefr){
		if (!isRecording) {
			isRecording = true;
			return;
		}
		else if (isRecording) {
			tempData = new ParticleRecordData();
			tempData.timefr = timefr;
			tempData.isEmitting = bikeParticleEmitter.isEmitting;
			tempData.isPlayingSound = myAudio.isPlaying;
			framesData.Add(tempData);
			latestFrame = latestFrame + 1;

		}
	}
	
	public void PlayFrameData(float timefr){
		// The cursor moves at most one step per call, and then the flags of the sample now under
		// it are applied; past the last sample, both emitter and audio are stopped.
		if(framesData.Count > latestFrame  && timefr >= framesData[latestFrame ].timefr){
			latestFrame = latestFrame + 1;
		}
		if(framesData.Count > latestFrame ){
			if(framesData[latestFrame ].isEmitting){
				if(!bikeParticleEmitter.isEmitting){
					bikeParticleEmitter.Play();
				}
			}
			else{
				if(bikeParticleEmitter.isEmitting){
					bikeParticleEmitter.Stop();
				}
			}
			if(framesData[latestFrame ].isPlayingSound){
				if(!myAudio.isPlaying && Recorder.Instance.WillPlaySound) {
					myAudio.Play();
				}
			}
			else{
				if(myAudio.isPlaying){
					myAudio.Stop();
				}
			}
		}
		else{
			myAudio.Stop();
			if(bikeParticleEmitter.isEmitting){
					bikeParticleEmitter.Stop();
			}
		}
	}
}
