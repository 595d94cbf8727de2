/*
 * Plays an impact sound when an obstacle is hit hard enough. In the Game scene it also logs each
 * sound's time, pitch and volume so a replay can play it again. Start picks the clip and seeds the
 * log, and OnCollisionEnter plays a sound and appends it to the log. Update clears the log on
 * restart; during replay it freezes the log into an array and passes the elapsed replay time to
 * PlayFrameData, which walks that array forward. Obstacles under a Tire parent also push a bike or
 * pilot away after long, fast-spinning contact.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SoundController : MonoBehaviour {

    public AudioClip obstacleSound;

    /// <summary>
    /// Replay snapshot of timesSoundedArray; it stays null until the first replay frame after a
    /// reset.
    /// </summary>
    QuickSoundData[] timesSounded;
    /// <summary>
    /// Live sound log; index 0 holds a dummy (0,0,0) entry, so latestFrame 0 means no sound has
    /// been replayed yet.
    /// </summary>
    List<QuickSoundData> timesSoundedArray;
    QuickSoundData tempSoundData;

    float theVolume;
    /// <summary>
    /// Index of the last replayed entry; PlayFrameData only ever looks at latestFrame+1.
    /// </summary>
    int latestFrame;
    bool isIngame;
    float tempPitch;
    AudioSource myAudio;

    bool imTire;
	
	float timer;
   float offsetTime;
   int state;

   bool played;

   Rigidbody myRigidbody;


	public virtual void  Start (){
        played = false;
        myRigidbody = GetComponent<Rigidbody>();

		// Parents whose names contain none of these substrings take the terrain's obstacle sound;
		// the named kinds keep the assigned clip.
		if(!transform.parent.gameObject.name.Contains("Tire") && !transform.parent.gameObject.name.Contains("Rock") &&  !transform.parent.gameObject.name.Contains("Car") && !transform.parent.gameObject.name.Contains("Bus") && !transform.parent.gameObject.name.Contains("Checkpoint") && transform.parent.gameObject.name != "StartGoal" && transform.parent.gameObject.name != "EndGoal"){
			obstacleSound = (GameObject.Find("Terrains").GetComponent(typeof(TerrainControl)) as TerrainControl).GetObstacleSound();
		}		
		imTire = transform.parent.gameObject.name.Contains("Tire");	    

    	timesSoundedArray = new List<QuickSoundData>();
    	timesSoundedArray.Add(new QuickSoundData(0,0,0));
    	timesSounded = null;
    	isIngame = (Application.loadedLevelName.Equals("Game"));

    	myAudio = GetComponent<AudioSource>(); 
	}
	
	public virtual void  Update (){

    if( isIngame && Recorder.Instance.IsRestart)
    {
					// Rebuilt with the same dummy head, so latestFrame 0 again points before the
					// first real sound.
					timesSoundedArray = new List<QuickSoundData>();
					timesSoundedArray.Add(new QuickSoundData(0,0,0));
					timesSounded = null;
					latestFrame = 0;
	}

		if(GUISettingss.isOnReplay)
        {
			    // The snapshot is taken once, so sounds logged after it are not replayed until a
			    // restart clears it.
			    if(timesSounded == null)
                    timesSounded = timesSoundedArray.ToArray();

			    if(Recorder.Instance.IsPause)
				    return;
			    if(Recorder.Instance.IsStopping)
			    {				
					// Stopping rewinds, so the next playback starts again from the first logged
					// sound.
					latestFrame = 0;								
				    return;
			    }		
							
			    if(Recorder.Instance.IsPlayback)
			    {		
				    PlayFrameData(Time.time - Recorder.Instance.StartTime);
			    }
		    }
	}

        public virtual void OnCollisionEnter(Collision collision)
        {
            // played is only cleared in Start, so outside replay each instance sounds at most
            // once.
            if (GUISettingss.isOnReplay || played)
																           return;
																       
												        	if(collision.contacts.Length>0)
												        	{
																			ContactPoint theContact = collision.contacts[0];		        		
												        		// Closing speed along the contact normal; only
												        		// values above 10 make a sound.
												        		float speedTresh = Vector3.Dot(collision.relativeVelocity, theContact.normal.normalized);		        		
												        		if(speedTresh>10f)
												        		{
																			played = true;
												        			myAudio.pitch=Random.Range(0.75f,1.4f);
												        			// Volume grows by 0.02 per unit of speed over 10:
												        			// speed 35 with volumeFX 1 gives 0.5.
												        			theVolume = GUISettingss.volumeFX * ((speedTresh-10f) * 0.02f);
												        			myAudio.PlayOneShot(obstacleSound,theVolume);
                                                        			if(isIngame)
												        			{
					                            				tempSoundData = new QuickSoundData(Time.time - Recorder.Instance.StartTime,FloatToByte(myAudio.pitch),FloatToByte(theVolume));
					                            				timesSoundedArray.Add(tempSoundData);			             			
												        			}				            		
												        		}
															}		
		}

    public virtual void OnCollisionStay(Collision collision)
    {
        if (!imTire)
            return;

        //blow up only if moving (angular velocity)
        if (collision.gameObject.layer == 11 || collision.gameObject.layer == 13)
        { //moto and pilot layers
            if (myRigidbody.angularVelocity.magnitude > (myRigidbody.maxAngularVelocity * 0.5f))
            {
                if (state == 0)
                {
                    state = 1;
                    offsetTime = Time.time;
                }

                // state is cleared only after a push, so the timer runs from the first fast-spin
                // frame and a push fires once more than 24 seconds have passed.
                timer = Time.time - offsetTime;
                if (timer % 60f > 24f)
                {
                    // Pushes the other body away from the tire, or pushes the tire itself away
                    // when the other has no rigidbody.
                    Vector3 collVect = collision.transform.position - transform.position;
                    if (collision.rigidbody)
                    {
                        print("Force to " + collision.gameObject.name);
                        collision.rigidbody.AddForce(collVect.normalized * 5000000f, ForceMode.Impulse);
                    }
                    else
                    {
                        print("Force to " + collision.gameObject.name);
                        myRigidbody.AddForce(-collVect.normalized * 5000000f, ForceMode.Impulse);
                    }

                    state = 0;
                }
            }
        }
    }

    public virtual void PlayFrameData(float timefr)
    {
        if (Recorder.Instance.WillPlaySound)
        {
            // Advances by at most one entry per call, so sounds logged less than a frame apart
            // play on successive frames.
            if( timesSounded.Length>(latestFrame+1) &&  timefr >= timesSounded[latestFrame+1].timefr)
			{
				latestFrame++;
				myAudio.pitch =  ByteToFloat(timesSounded[latestFrame].sPitch);
				myAudio.PlayOneShot(obstacleSound,ByteToFloat(timesSounded[latestFrame].sVolume));
			}
		}
    }

    public virtual byte FloatToByte(float value)
    {
        // Clamps values above 1 to 100 and truncates the rest: 0.567 becomes 56 and reads back as
        // 0.56, while a pitch of 1.3 is stored as 100 and replays at 1.0.
        return (value > 1f) ? (byte)100 : (byte)(value * 100);
    }

    public virtual float ByteToFloat(byte value)
    {
        return value * 0.01f;
    }
}
