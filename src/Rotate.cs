/*
 * Spins the object every frame by rotationspeed, in degrees per second on each axis. When
 * propeller is set, the spin halts while the Recorder is paused, stopping or past the end of
 * playback.
 */
using UnityEngine;

[System.Serializable]

public class Rotate : MonoBehaviour 
{
	public Vector3 rotationspeed;
    public bool propeller;

    public virtual void Update()
    {
        if (propeller)
        {
            if (Recorder.Instance.IsPause || Recorder.Instance.IsPlaybackEnded || Recorder.Instance.isStopping) return;
            transform.Rotate(Time.deltaTime * rotationspeed.x, Time.deltaTime * rotationspeed.y, Time.deltaTime * rotationspeed.z);
        }
        else
        {
            transform.Rotate(Time.deltaTime * rotationspeed.x, Time.deltaTime * rotationspeed.y, Time.deltaTime * rotationspeed.z);
        }
    }
}
