/*
 * Records timed show and hide states for the object's Renderer and replays them by toggling
 * Renderer.enabled. InitScript must run before Update. It seeds the list with a hidden state at
 * time 0, which playback never applies, because PlayFrameData looks one entry ahead.
 */
using UnityEngine;
using System.Collections.Generic;

public class BooleanData{
	public float timefr;
	public bool state;
	
	public BooleanData(float timefr, bool state){
		this.timefr = timefr;
		this.state = state;
	}
}

public class RecordedRenderOrNot : MonoBehaviour{
	private List<BooleanData> frameData;
	private BooleanData tempData;
	
	private int latestFrame;
	
	private Renderer myRenderer;

	private void Start(){
		if (!Recorder.replay) {
			Destroy(this);
		}
	}
	public void Update(){
		if (Recorder.Instance.IsRestart) {
			frameData.Clear ();
			frameData.Add (new BooleanData (0f, false));
			latestFrame = 0;
			return;
		}
		if (Recorder.Instance.IsPause) {
			return;
		}
		if (Recorder.Instance.IsStopping) {
			latestFrame = 0;
			// While stopping, the object stays hidden until playback reaches a recorded state.
			myRenderer.enabled = false;
			return;
		}
		if (Recorder.Instance.IsPlayback) {
			PlayFrameData (Time.time - Recorder.Instance.StartTime);
		}
	}
	public void InitScript(){
		frameData = new List <BooleanData>();
		frameData.Add (new BooleanData (0f, false));
		latestFrame = 0;
		myRenderer = GetComponent<Renderer>();
	}
	public void RecordShowData(float timefr, bool state){
		tempData = new BooleanData (timefr, state);
		frameData.Add (tempData);
	}
	
	private void PlayFrameData(float timefr){
		// At most one state change is applied per frame.
		if(frameData.Count > latestFrame +1 && timefr >= frameData[latestFrame+1].timefr){
			latestFrame = latestFrame +1;
			myRenderer.enabled = frameData[latestFrame].state;
		}
	}
}
