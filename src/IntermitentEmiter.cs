/*
 * Switches the particle system between on and off phases, each lasting a random 12 to 24 seconds,
 * and starts in the off phase.
 */
using UnityEngine;

[System.Serializable]

public class IntermitentEmiter : MonoBehaviour
{
	private float  timeOn;
	private float  timeOff;
	private bool  emitting;
	private float  timeChange;
	private ParticleSystem myEmitter;
	
	public virtual void  Start ()
	{
		// flame controls
		emitting = false;
		timeChange = Time.time;
		timeOn = Random.Range(12f,24f);
		timeOff = Random.Range(12f,24f);
		myEmitter = GetComponent<ParticleSystem>();
	}
	
	public virtual void  Update ()
	{
		if (emitting){
			if(Time.time-timeChange> timeOn){
				if (myEmitter.isPlaying) myEmitter.Stop();				
				emitting = false;
				timeChange = Time.time;
				timeOff = Random.Range(12f,24f);
				return;
			}
			// During an on phase, particles stop while the Recorder is paused, stopping or past
			// the end of playback, and resume once it runs again.
			if(Recorder.Instance.IsPause || Recorder.Instance.IsPlaybackEnded || Recorder.Instance.isStopping)
			{
				if(myEmitter.isPlaying) myEmitter.Stop();
			}
			else
			{
				if(!myEmitter.isPlaying) myEmitter.Play();
			}
		}
		else{
			if(Time.time-timeChange> timeOff){
				if(!myEmitter.isPlaying) myEmitter.Play();								 
				emitting = true;
				timeChange = Time.time;
				timeOn = Random.Range(12f,24f);
			}
		}
	}
}
