/*
 * Drives a coil that switches a bike's engine through the static Moto2.engineOn flags. Each coil
 * runs a timed state machine. State 0 charges for chargeTime. State 1 waits for its bike to come
 * within maxDistance, then applies nextMotoState, zaps and holds for shotTime. State 3 turns off
 * the light and hum and, unless once is set, waits shotTime before charging again. Update resets
 * the cycle before play and at replay start, then hands off to PerformSinglePlayer, PerformCoop or
 * PerformDouble according to the game mode; in mode 2, Start clones the coil as Spark2 so each
 * bike has its own.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TeslaCoil : MonoBehaviour {

	/// <summary>
	/// Shared by every coil: the engine value the next discharge applies to bike 1, flipped after
	/// each discharge. It starts false, so the first zap turns a running engine off and the next
	/// turns it back on.
	/// </summary>
	public static bool nextMotoState;
	/// <summary>
	/// The same flag for bike 2, applied to Moto2.engineOn2.
	/// </summary>
	public static bool nextMotoState2;

	public int zigs;
	public float speed;
	public float scale;
	public float chargeTime;
	public float maxDistance;
	public float shotTime;
	public Light endLight;
	public bool once;
	public AudioClip zapSound;
	
	Transform moto;
	Transform moto2;
	AudioSource myAudio;
	Transform myTransform;
	float invZigs;
	Perlin noise;
	ParticleSystem myEmiter;
	float offsetTime;
	int myID;
	int state;
	float timex;
	float timey;
	float timez;
	bool wasDone;
	bool wasDone2;
	bool hasStarted;
	bool hasStarted2;
	bool replayStarted;
	bool isInGame;
	
	public TeslaCoil (){
		zigs = 100;
		speed = 1f;
		scale = 1.5f;
		once = true;
	}
	
	public virtual IEnumerator  Start (){
		myTransform = transform;
		myAudio = GetComponent<AudioSource>(); 
		myEmiter = GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		invZigs = 1f/zigs;
		myEmiter.Stop();
		isInGame = (Application.loadedLevelName=="Game");
		myEmiter.Emit(zigs);
		noise = new Perlin(); 
		state = 0;
		offsetTime = Time.time;
		nextMotoState = false;
		nextMotoState2 = false;

		yield return null;
		
		// The clone is already named Spark2 when its own Start reaches this check, so it does not
		// clone itself again.
		if(GUISettingss.gameMode == 2 && gameObject.name != "Spark2"){
			GameObject newSpark = (GameObject) Instantiate(gameObject, myTransform.position,myTransform.rotation);
			newSpark.name = "Spark2";
			newSpark.transform.parent = myTransform.parent;
		}
		
		// Spark2 serves the second bike in PerformDouble; every other coil gets ID 1.
		myID = (gameObject.name == "Spark2") ? 2 : 1;
	}
	
	public virtual void  Update (){
		
		myAudio.volume = GUISettingss.volumeFX;
		
		// Before play starts, the coil keeps humming with its light on and its timer restarting,
		// so charging only counts from the start of play.
		if(GUISettingss.gameMode == 0){
			if(!GUISettingss.isPlayStarted){
				state = 0;
				wasDone = false;
				nextMotoState = false;
				nextMotoState2 = false;
				replayStarted = false;
				offsetTime = Time.time;
				(endLight.GetComponent(typeof(Light)) as Light).enabled = true;
				if(!myAudio.isPlaying){
					myAudio.Play();
				}
				ZeroParticles();
				return;
			}
		}else if(GUISettingss.gameMode == 2){
			// In mode 2, each coil waits on its own player's start flag and resets only its own
			// bike's engine value.
			if(myID == 1 && !GUISettingss.isPlayStarted){
				state = 0;
				wasDone = false;
				nextMotoState = false;
				offsetTime = Time.time;
				(endLight.GetComponent(typeof(Light)) as Light).enabled = true;
				if(!myAudio.isPlaying){
					myAudio.Play();
				}
				ZeroParticles();
				return;
			}else if (myID == 2 && !GUISettingss.isPlayStarted2){
				state = 0;
				wasDone = false;
				nextMotoState2 = false;
				offsetTime = Time.time;
				(endLight.GetComponent(typeof(Light)) as Light).enabled = true;
				if(!myAudio.isPlaying){
					myAudio.Play();
				}
				ZeroParticles();
				return;
			}
		}
		
		if(!GUISettingss.isCameraReady)
			return;
		
		// Outside the Game scene the single-player logic always runs; inside it, mode 1 is coop
		// and any mode other than 0 and 1 is double.
		if(!isInGame){
			PerformSinglePlayer();
		}else if (GUISettingss.gameMode == 0){
			PerformSinglePlayer();
		}else if(GUISettingss.gameMode == 1){
			PerformCoop();
		}else {
			PerformDouble();
		}
		
		if(GUISettingss.isOnReplay){
			// On the first replay frame, or when the recorder stops, the cycle restarts and bike
			// 1's engine is forced on.
			if(Recorder.Instance.IsStopping || !replayStarted){
				replayStarted = true;
				state = 0;
				wasDone = false;
				nextMotoState = false;
				Moto2.engineOn = true;
				nextMotoState2 = false;
				offsetTime = Time.time;
				(endLight.GetComponent(typeof(Light)) as Light).enabled = true;
				if(!myAudio.isPlaying){
					myAudio.Play();
				}
				ZeroParticles();
			}
		}
		
	}

    public virtual void PerformSinglePlayer()
    {
        if (moto == null)
        {
            // Looked up by scene path each frame until it is found; the frame that finds it does
            // nothing else.
            GameObject moDef = GameObject.Find("Moto(Clone)/COM");

            if (moDef != null)
            {
                moto = moDef.transform;
            }

            return;
        }

        if (state == 0)
        {
            if ((Time.time - offsetTime) > chargeTime)
            {
                state = 1;
                offsetTime = Time.time;
            }
        }
        else if (state == 1 && !wasDone)
        {
            // hasStarted keeps a discharge going after the bike leaves maxDistance.
            if (hasStarted || Vector3.Distance(myTransform.position, moto.position) <= maxDistance)
            {
                hasStarted = true;

                // offsetTime restarts at the zap, so shotTime counts from that moment; if the
                // engine already matches, the timer keeps counting from entry into state 1.
                if (nextMotoState != Moto2.engineOn)
                {
                    Moto2.engineOn = nextMotoState;
                    offsetTime = Time.time;
                    myAudio.PlayOneShot(zapSound, GUISettingss.volumeFX);
                }

                // With shotTime 2, a zap at t=10 ends the shot after t=12 and moves to state 3.
                if (Time.time - offsetTime > shotTime)
                {
                    state = 3;
                    offsetTime = Time.time;
                    hasStarted = false;
                    if (once)
                    {
                        wasDone = true;
                    }

                    ZeroParticles();

                    // Flipped so that the next discharge undoes this one.
                    nextMotoState = !nextMotoState;

                    (endLight.GetComponent(typeof(Light)) as Light).enabled = false;
                    myAudio.Stop();
                }
            }
        }
        else if (state == 3 && !once && (Time.time - offsetTime) > shotTime)
        {
            // Only coils with once set to false recharge: after shotTime in state 3 they return to
            // charging with the light and hum back on.
            state = 0;
            offsetTime = Time.time;
            (endLight.GetComponent(typeof(Light)) as Light).enabled = true;
            myAudio.Play();
        }
    }
	
	public virtual void  PerformCoop (){
		
		if(moto == null){
			GameObject moDef = GameObject.Find("Moto(Clone)/COM");		
			
			if(moDef != null){
				moto = moDef.transform;
			}			
			return;
		}
		
		// Bike 2 is only looked up once bike 1 is found, with one lookup per frame.
		if(moto2 == null){
			GameObject moDef = GameObject.Find("Moto2/COM");		
			
			if(moDef != null){
				moto2 = moDef.transform;
			}			
			return;
		}
		
		if(state == 0){
			if((Time.time-offsetTime) > chargeTime){
				state = 1;
				offsetTime = Time.time;
			}
		}else if( state == 1 && !wasDone){
			// Bike 1 has priority: it engages unless bike 2 is already mid-shot, and a frame that
			// engages bike 1 ends at the return.
			if( !hasStarted2 &&	(hasStarted || Vector3.Distance(myTransform.position, moto.position)<=maxDistance)){
				
				hasStarted = true;
				
				if(nextMotoState != Moto2.engineOn){
					Moto2.engineOn = nextMotoState;
					offsetTime = Time.time;
					myAudio.PlayOneShot(zapSound, GUISettingss.volumeFX);
				}
				
				if((Time.time - offsetTime)>shotTime){
					state = 3;
					offsetTime = Time.time;
					hasStarted = false;
					if(once){
						wasDone = true;
					}

                                    ZeroParticles();
				
					nextMotoState = !nextMotoState;
					
					(endLight.GetComponent(typeof(Light)) as Light).enabled = false;
					myAudio.Stop();
				}
				return;
			}
			
			// Bike 2 engages only when bike 1 is not mid-shot and bike 2 is strictly nearer or
			// already mid-shot; both bikes share one state, timer and wasDone.
			if(!hasStarted &&
				Vector3.Distance(myTransform.position, moto.position) > Vector3.Distance(myTransform.position, moto2.position) &&
				(hasStarted2 || Vector3.Distance(myTransform.position, moto2.position)<=maxDistance)){
				
				hasStarted2 = true;
				
				if(nextMotoState2 != Moto2.engineOn2){
					Moto2.engineOn2 = nextMotoState2;
					offsetTime = Time.time;
					myAudio.PlayOneShot(zapSound, GUISettingss.volumeFX);
				}
				
				if((Time.time - offsetTime)>shotTime){
					state = 3;
					offsetTime = Time.time;
					hasStarted2 = false;
					if(once){
						wasDone = true;
					}

                                    ZeroParticles();
					
					nextMotoState2 = !nextMotoState2;
					
					(endLight.GetComponent(typeof(Light)) as Light).enabled = false;
					myAudio.Stop();
				}
			}
		}else if (state == 3 && !once && (Time.time - offsetTime)>shotTime){
			state = 0;
			offsetTime = Time.time;
			(endLight.GetComponent(typeof(Light)) as Light).enabled = true;
			myAudio.Play();
		}
		
	}
	
	public virtual void  PerformDouble (){
		
		if(moto == null){
			// Here moto is this coil's own bike: bike 1 for the original coil, bike 2 for Spark2.
			GameObject moDef = GameObject.Find((myID == 1) ? "Moto(Clone)/COM" : "Moto2/COM");		
			
			if(moDef != null){
				moto = moDef.transform;
			}			
			return;
		}
		
		if(state == 0){
			if((Time.time-offsetTime) > chargeTime){
				state = 1;
				offsetTime = Time.time;
			}
		}else if( state == 1 && !wasDone){
			// Each coil checks only its own hasStarted flag and its own bike's distance.
			if((myID == 1 && hasStarted) || (myID == 2 && hasStarted2) || Vector3.Distance(myTransform.position, moto.position)<=maxDistance){
				if(myID == 1){
					hasStarted = true;
					
					if(nextMotoState != Moto2.engineOn){
						Moto2.engineOn = nextMotoState;
						offsetTime = Time.time;
						myAudio.PlayOneShot(zapSound, GUISettingss.volumeFX);
					}
				}else{
					hasStarted2 = true;
					
					if(nextMotoState2 != Moto2.engineOn2){
						Moto2.engineOn2 = nextMotoState2;
						offsetTime = Time.time;
						myAudio.PlayOneShot(zapSound, GUISettingss.volumeFX);
					}
				}
				
				if((Time.time - offsetTime)>shotTime){
					state = 3;
					offsetTime = Time.time;
					if(myID == 1){
						hasStarted = false;
						nextMotoState = !nextMotoState;
					}else{
						hasStarted2 = false;
						nextMotoState2 = !nextMotoState2;
					}
					
					if(once){
						wasDone = true;
					}

                                    ZeroParticles();
					
					(endLight.GetComponent(typeof(Light)) as Light).enabled = false;
					myAudio.Stop();
				}
			}
		}else if (state == 3 && !once && (Time.time - offsetTime)>shotTime){
			state = 0;
			offsetTime = Time.time;
			(endLight.GetComponent(typeof(Light)) as Light).enabled = true;
			myAudio.Play();
		}
		
	}

	public virtual void ZeroParticles()
        {
            // Moves the end light back to its parent's origin, but only when the emitter has at
            // least two particles and a light is assigned.
            if( myEmiter.particleCount >=2 && endLight )
            {
                endLight.transform.localPosition = Vector3.zero;
            }
	}
}
