/*
 * Moves the object back and forth along x and bobs it up to 200 units around its starting height
 * on a slow cosine. It freezes while the Recorder is paused, stopping or past the end of playback.
 */
using UnityEngine;

[System.Serializable]

public class ZepAnimator : MonoBehaviour 
{
	private float  vel= 100f;
	private float  initY ;
	private Vector3 rotTarget;
	private float velTarget = 100f;
	
	public virtual void  Start (){
		initY = transform.position.y;
		rotTarget = new Vector3(0,0,0);
	}

	
	public virtual void  Update (){
		
        if (Recorder.Instance.IsPause || Recorder.Instance.IsPlaybackEnded || Recorder.Instance.isStopping) return;
          // zepelling animation
		transform.position =new Vector3( transform.position.x , initY+Mathf.Cos(Time.time*0.1f)*200 , transform.position.z); 
		transform.position =new Vector3( transform.position.x+Time.deltaTime*vel, transform.position.y , transform.position.z);
		
		// Passing ±6000 only sets new heading and speed targets. The Lerps ease toward them at
		// 0.02 × deltaTime per frame, so the object runs on past the bound before turning back.
		if (transform.position.x>6000f) {rotTarget = new Vector3(0,180,0); velTarget = -100f;}
		if (transform.position.x<-6000f) {rotTarget = new Vector3(0,0,0); velTarget = 100f;}
        transform.eulerAngles = Vector3.Lerp(transform.rotation.eulerAngles , rotTarget , Time.deltaTime*0.02f);
		vel = Mathf.Lerp(vel , velTarget , Time.deltaTime*0.02f);
	}
    


}
