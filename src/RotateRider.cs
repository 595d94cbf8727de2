/*
 * Spins the object about the vertical axis at rotSpeed degrees per second.
 */
using UnityEngine;


[System.Serializable]
public class RotateRider : MonoBehaviour {


    public float rotSpeed = 5.0f;
    public bool skyclouds;
	
	
	public virtual void  Update (){

        // With skyclouds set, the spin stops while Recorder reports a pause, ended playback or
        // stopping.
        if (skyclouds)
        {
            if (Recorder.Instance.IsPause)
            {
                return;
            }

            if (Recorder.Instance.IsPlaybackEnded)
            {
                return;
            }

            if (Recorder.Instance.isStopping)
            {
                return;
            }
        }

		transform.Rotate( -Vector3.up * Time.deltaTime * rotSpeed);
	}
}
