/*
 * Pops a bike's tires when a wheel enters the spike trigger. It finds which bike owns the wheel,
 * shrinks that wheel's collider, raises its angular damping and plays a pop, and in the Game scene
 * it records the pop time for replay. Per-wheel popped flags on Moto2 stop a tire from popping
 * twice.
 */
using UnityEngine;

[System.Serializable]
public class SpikesControl : MonoBehaviour {
	
	public AudioClip popSound;	
	AudioSource myAudio;
	bool isInGame;
	 
        RecordedAnimatedObject soundRec;

public virtual void  Start ()
{
	myAudio = GetComponent<AudioSource>(); 
	isInGame = (Application.loadedLevelName.Equals("Game"));
	if(isInGame)
	{
		// In the Game scene the spikes register with the recorder and get a RecordedAnimatedObject
		// that replays popSound.
		Recorder.Instance.RegisterRecordedObject(transform,GetType().ToString(),false,false);				
       		soundRec =
                   (RecordedAnimatedObject)
                   gameObject.AddComponent(typeof(RecordedAnimatedObject));
        	soundRec.InitScript(popSound,popSound,GUISettingss.volumeFX);
	}
}

public virtual void  OnTriggerEnter ( Collider other   ){

    if( other.gameObject.name.Contains("Wheel"))
        {
		Transform theBike = other.gameObject.transform;
		// Walks up to the first ancestor whose name contains Moto; if there is none, selBike stays
		// 0 and nothing happens.
		while(theBike && !theBike.name.Contains("Moto")){
			theBike = theBike.parent;
		}
        int selBike = 0;
        if (theBike)
        {
            // A 2 anywhere in the bike's name selects the second player's flags.
            selBike = theBike.name.Contains("2") ? 2 : 1;
        }
        theBike = null;

        if ( selBike == 1 && !GUISettingss.isPilotCrashed){
			if(!GUISettingss.isPilotCrashed && !Moto2.frontPopped && other.gameObject.name.Contains("Front"))
			{
				// Front wheels are treated as sphere colliders, shrunk to 85% and damped heavily
				// at 500.
				Moto2.frontPopped = true;
				(other as SphereCollider).radius *= 0.85f;
                myAudio.PlayOneShot(popSound, GUISettingss.volumeFX);
                    other.GetComponent<Rigidbody>().angularDamping = 500f;
                if (isInGame)
                    soundRec.RecordSoundData(Time.time - Recorder.Instance.StartTime, 0);	                
			}
			if(!GUISettingss.isPilotCrashed && !Moto2.rearPopped && other.gameObject.name.Contains("Rear"))
			{
				// Rear wheels are treated as capsule colliders, shrunk to 80% and given a lighter
				// damping of 10.
				Moto2.rearPopped = true;
				(other as CapsuleCollider).radius *= 0.8f;
				myAudio.PlayOneShot(popSound, GUISettingss.volumeFX);
				other.GetComponent<Rigidbody>().angularDamping = 10f;
				if(isInGame)
                    soundRec.RecordSoundData(Time.time - Recorder.Instance.StartTime, 0);
            }
		}else if (selBike == 2 && !GUISettingss.isPilot2Crashed){
			if(!GUISettingss.isPilot2Crashed && !Moto2.frontPopped2 && other.gameObject.name.Contains("Front"))
			{
				Moto2.frontPopped2 = true;
				(other as SphereCollider).radius *= 0.85f;
				myAudio.PlayOneShot(popSound, GUISettingss.volumeFX);
                    other.GetComponent<Rigidbody>().angularDamping = 500f;
				    if(isInGame)
				     soundRec.RecordSoundData(Time.time - Recorder.Instance.StartTime, 0);	                
            }
			if(!GUISettingss.isPilot2Crashed && !Moto2.rearPopped2 && other.gameObject.name.Contains("Rear"))
			{
				Moto2.rearPopped2 = true;
				(other as CapsuleCollider).radius *= 0.8f;
				myAudio.PlayOneShot(popSound, GUISettingss.volumeFX);
				other.GetComponent<Rigidbody>().angularDamping = 10f;
				if(isInGame)
                    soundRec.RecordSoundData(Time.time - Recorder.Instance.StartTime, 0);
            }
		}		

	}
}
}
