/*
 * Pauses this object's particles and audio while the Recorder is paused, stopping or past the end
 * of playback, and resumes them otherwise. The audio volume is set once from the effects volume.
 */
using UnityEngine;

[System.Serializable]

public class PauseScript : MonoBehaviour 
{
    private ParticleSystem cloud;
    private AudioSource tloop;

    public virtual void Start()
    {
        cloud = (ParticleSystem) gameObject.GetComponent(typeof(ParticleSystem));
		tloop = ( AudioSource) gameObject.GetComponent(typeof(AudioSource));
		if(tloop)tloop.volume = GUISettingss.volumeFX;
    }

    public virtual void Update()
    {
        if(Recorder.Instance.IsPause || Recorder.Instance.IsPlaybackEnded || Recorder.Instance.isStopping)
        {
            if(cloud) cloud.Pause();
			if(tloop && tloop.isPlaying)tloop.Pause();
        }
        else
        {
            if(cloud) cloud.Play();
           	if(tloop && !tloop.isPlaying)tloop.Play();
        }
    }

}
