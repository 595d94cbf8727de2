/*
 * Runs a treadmill part in one of two roles, chosen by whether it has a Rigidbody. A rigid roller
 * is held kinematic at its start position before play, then driven by torque on every physics
 * step. Its impacts play a sound and, in the Game scene, are logged as time, pitch and volume for
 * replay, in the same way as SoundController. A part without a Rigidbody takes the terrain
 * material, registers with the recorder and spins by its transform during play. Contact with a
 * rear wheel sets that wheel's angular damping according to the treadmill's size.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class ThreadmillControl : MonoBehaviour {
	
	public Vector3 axisVect;


	public AudioClip mySound;
	
	QuickSoundData[] timesSounded;
	List<QuickSoundData> timesSoundedArray;
	QuickSoundData tempSoundData;
	int latestFrame;
	bool isInGame;
	float tempPitch;

	Rigidbody myRigidbody;
	Transform myTransform;
	/// <summary>
	/// Great-grandparent whose x scale, above or below 90, decides isBig.
	/// </summary>
	Transform bigParent;
	Vector3 myAnchor;
	Vector3 myPos;
	HingeJoint myJoint;
	float torqueForce;
	float rotSpeed;
	/// <summary>
	/// True once bigParent's x scale goes above 90; a scale of exactly 90 leaves it unchanged.
	/// </summary>
	bool isBig;

	AudioSource myAudio;
	float theVolume;
	
	public ThreadmillControl (){
		axisVect = new Vector3(0f,0f,1f);
		torqueForce = 90000f;
		// 350 degrees per second is about 6.1 radians per second, the same rate the roller's
		// maxAngularVelocity is capped at.
		rotSpeed = 350f;
	}
	
	public virtual void  Start (){
		myRigidbody = GetComponent<Rigidbody>();
		myTransform = transform;
		isInGame = (Application.loadedLevelName.Equals("Game"));
		// Sound plays through the grandparent's AudioSource, not through one on this object.
		myAudio = (myTransform.parent.parent.gameObject.GetComponent(typeof(AudioSource)) as AudioSource); 
		myAnchor = Vector3.zero;
		if(myRigidbody){
			myJoint = (gameObject.GetComponent(typeof(HingeJoint)) as HingeJoint);
			timesSoundedArray = new List<QuickSoundData>();
			// A dummy-headed log: index 0 is never played, matching how PlayFrameData reads
			// latestFrame+1.
			timesSoundedArray.Add(new QuickSoundData(0f,0,0));
			timesSounded = null;

			myPos = myTransform.localPosition;
			myRigidbody.maxAngularVelocity = 6.1f;
		}else{

			GetComponent<Renderer>().material = (GameObject.Find("Terrains").GetComponent(typeof(TerrainControl)) as TerrainControl).GetMaterial();

			if(isInGame){
				Recorder.Instance.RegisterRecordedObject(transform,GetType().ToString(),false,false);	
			}
		}
		
		bigParent = myTransform.parent.parent.parent;
	}
	
	public virtual void  Update (){
		
		if(!myRigidbody && GUISettingss.isPlayStarted){
			myTransform.Rotate(axisVect*Time.deltaTime*rotSpeed);
			return;
		}

		if(myRigidbody){
			if(!GUISettingss.isPlayStarted){
				myRigidbody.isKinematic = true;
				if(isInGame){
					myJoint.anchor = myAnchor;
				}
				
				// Crossing the 90 threshold in either direction re-applies the anchor and updates
				// isBig.
				if(bigParent.localScale.x < 90f && isBig){					
					myJoint.anchor = myAnchor;
					isBig = false;
				}else if(bigParent.localScale.x > 90f && !isBig){					
					myJoint.anchor = myAnchor;
					isBig = true;
				}

				// Snaps the roller back to its start position on every frame before play.
				myTransform.localPosition = myPos;
			}else{
				if(myRigidbody.isKinematic){
					myRigidbody.isKinematic = false;
				}

				if( isInGame && Recorder.Instance.IsRestart)
				{
					timesSoundedArray = new List<QuickSoundData>();
					timesSoundedArray.Add(new QuickSoundData(0,0,0));
					timesSounded = null;
					latestFrame = 0;
				}

				if(GUISettingss.isOnReplay)
				{
					if(timesSounded == null)
						timesSounded = timesSoundedArray.ToArray();

					if(Recorder.Instance.IsPause)
						return;
					if(Recorder.Instance.IsStopping)
					{				
						latestFrame = 0;								
						return;
					}		
							
					if(Recorder.Instance.IsPlayback)
					{		
						PlayFrameData(Time.time - Recorder.Instance.StartTime);
					}
				}
			}
		}


	}
	
	public virtual void  FixedUpdate (){
		if( myRigidbody && !myRigidbody.isKinematic && GUISettingss.isPlayStarted)
        {
			// VelocityChange adds the same spin each step regardless of mass, and
			// maxAngularVelocity of 6.1 limits the result.
			myRigidbody.AddTorque(axisVect*torqueForce,ForceMode.VelocityChange);
		}	
	}
	
	public virtual void  OnCollisionEnter ( Collision other   ){

        // While touching, a rear wheel's damping is 0 on a big treadmill and 1 otherwise;
        // OnCollisionExit returns it to 0.
        if (!GUISettingss.isPilotCrashed)
        {
            if (other.gameObject.name.Contains("Rear"))
            {
				other.rigidbody.angularDamping = isBig ? 0 : 1;
            }
		}

        if (GUISettingss.isOnReplay)
            return;


        if ( other.contacts.Length > 0)
        {
			ContactPoint theContact = other.contacts[0];		        		
        	float speedTresh = Vector3.Dot (other.relativeVelocity, theContact.normal.normalized);

			// There is no played flag here, so every impact above 10 sounds and is logged: speed
			// 20 with volumeFX 1 gives volume 0.2, stored as 20.
			if(speedTresh > 10f)
			{
				myAudio.pitch=Random.Range(0.7f,1.4f);

				theVolume = GUISettingss.volumeFX*((speedTresh - 10f)*0.02f);
				myAudio.PlayOneShot(mySound,theVolume);

				if(isInGame)
        {
					tempSoundData = new QuickSoundData(Time.time - Recorder.Instance.StartTime,FloatToByte(myAudio.pitch),FloatToByte(theVolume));
					timesSoundedArray.Add(tempSoundData);									
				}
			}
		}
	}

    public virtual void OnCollisionStay(Collision other)
    {
        if (!GUISettingss.isPilotCrashed)
        {
            if (other.gameObject.name.Contains("Rear"))
            {
				other.rigidbody.angularDamping = isBig ? 0 : 1;
            }
		}
	}

    public virtual void OnCollisionExit(Collision other)
    {
        if (!GUISettingss.isPilotCrashed)
        {
            if (other.gameObject.name.Contains("Rear"))
            {
				other.rigidbody.angularDamping =  0;
            }
		}
	}

    public virtual void PlayFrameData(float timefr)
    {
        if (Recorder.Instance.WillPlaySound)
        {
			// Plays at most one log entry per call; index 0 is the dummy head.
			if( timesSounded.Length>(latestFrame+1) &&  timefr >= timesSounded[latestFrame+1].timefr){

				latestFrame++;
				myAudio.pitch =  ByteToFloat(timesSounded[latestFrame].sPitch);
				myAudio.PlayOneShot(mySound,ByteToFloat(timesSounded[latestFrame].sVolume));
			}
		}
	}

    public virtual byte FloatToByte(float value)
    {
        // Values over 1 are stored as 100; pitches from 0.7 up to 1 keep two decimals, truncated.
        return (value > 1f) ? (byte)100 : (byte)(value * 100);
    }

   public virtual float ByteToFloat(byte value)
    {
        return value * 0.01f;
    }
}
