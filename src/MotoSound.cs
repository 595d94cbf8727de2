/*
 * Plays the engine sounds of one bike, or of a crashed bike, from one AudioSource: a kick sound at
 * start, a looped running clip, random idle-explosion one-shots, and a crash sound on hard hits.
 * In the Game level a bike that is not crashed also records each sound change as a
 * QuickMotoSoundData event, timed from the Recorder start time. During a replay, that list becomes
 * an array, and PlayFrameData steps through it by elapsed time. Engine on and off comes from the
 * static flags on Moto2, chosen by the player number found in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MotoSound : MonoBehaviour
{	
	
	public AudioClip sndIdleExplodBike;//idle noise
	public AudioClip crashedSound;//crashed noise
	public AudioClip fadeSound;//fade sound
	public AudioClip kickSound;//kick sound
	public bool isCrashedBike=false;
	
	
	private float timerLimit;
	private float offsetTime;
	private Rigidbody bikeRB;
	private bool isStarted=false;
	private bool isStarting=false;
	private float timer2;
	private float offsetTime2;
	private bool isInGame;
	
	private AudioSource myAudio;
	private QuickMotoSoundData[] timesSounded;
	private List<QuickMotoSoundData> timesSoundedArray;
	
	private QuickMotoSoundData tempSoundData;
	
	private int latestFrame;
	private bool canUse;
	private ParticleSystem smokeEmmiter;
	private bool playedOnce=true;
	
	private int playerNumber=0;
	private bool hasEnded=false;
	/// <summary>
	/// Start runs as a coroutine. A crashed bike starts its loop at once and counts as started.
	/// Otherwise, in Game, the event list begins with one entry at time zero. playerNumber stays 0
	/// until the 0.5 s wait ends and the walk up the parents finds a name containing "Moto", so
	/// until then Update skips the engine-off check.
	/// </summary>
	public virtual IEnumerator Start (){
		if(isCrashedBike){
			smokeEmmiter=transform.Find("TRIAL/Smoke").GetComponent<ParticleSystem>();
		}else{
			smokeEmmiter=transform.Find("Smoke").GetComponent<ParticleSystem>();
		}
		isInGame=Application.loadedLevelName.Equals("Game");
		myAudio=GetComponent<AudioSource>();
		myAudio.volume=GUISettingss.volumeFX;
		myAudio.velocityUpdateMode=AudioVelocityUpdateMode.Dynamic;
		
		offsetTime=Time.time;
		timerLimit=Random.Range(0.5f,2f);
		bikeRB=transform.parent!=null?transform.parent.GetComponent<Rigidbody>():GetComponent<Rigidbody>();
		
		if(isCrashedBike){
			myAudio.Play();
			isStarted=true;
			isStarting=true;
			if(isInGame && GetComponent<RecordedCrash>())GetComponent<RecordedCrash>().InitScript(crashedSound,GUISettingss.volumeFX);//crash sounds for replays
			
		}else if(isInGame){//saves for replays
			timesSoundedArray=new List<QuickMotoSoundData>();
			timesSoundedArray.Add(new QuickMotoSoundData(0.0f,0,0));
			timesSounded=null;
			latestFrame=0;
		
		}
		
		yield return new WaitForSeconds(0.5f);
		
		Transform tempTransform=transform;
		while(!tempTransform.name.Contains("Moto")){//find top
			tempTransform=tempTransform.parent;
		}
		playerNumber=(tempTransform.name.Contains("2")==true)?(2):(1);
		
	}
	public virtual void   Update (){
		myAudio.volume=GUISettingss.volumeFX;
			
		//to replay properly
		if(isInGame && Recorder.Instance.IsRestart && GUISettingss.replay){
			if(timesSoundedArray!=null){
				timesSoundedArray.Clear();
			}else{
				timesSoundedArray=new List<QuickMotoSoundData>();//new list
			}
			timesSoundedArray.Add(new QuickMotoSoundData(0.0f,0,0));//first entry
			timesSounded=null;
			latestFrame=0;
		}
		if(!isCrashedBike && GUISettingss.isOnReplay){//replay
			if(timesSounded==null){
				timesSounded=timesSoundedArray.ToArray();//converts list to array
				latestFrame=0;
			}
			if(Recorder.Instance.IsPause){
				return;
			}
			// Stopping rewinds to the first event, so the next playback starts from the beginning.
			if(Recorder.Instance.IsStopping){
				latestFrame=0;
				return;
			}
			if(Recorder.Instance.IsPlayback){
				PlayFrameData(Time.time-Recorder.Instance.StartTime);//controls when to play sounds
			}
			
			return;
			
		}
		//records sounds for replays
		if(GUISettingss.isEndReached && !hasEnded && !isCrashedBike && GUISettingss.isCameraReady){
			
			tempSoundData=new QuickMotoSoundData(Time.time-Recorder.Instance.StartTime,0,0);
			timesSoundedArray.Add(tempSoundData);
			hasEnded=true;		
		}
		//stop sounds while the engine of player 1 or 2 is off
		if(playerNumber>0){
			// While the engine is off, the audio stops and a stop event is added every frame.
			// Clearing playedOnce makes the kick play again once the engine is back on and the
			// audio is silent.
			if((playerNumber==1 && !Moto2.engineOn) || (playerNumber==2 && !Moto2.engineOn2)){
				myAudio.Stop();
				playedOnce=false;
				if(isInGame && !isCrashedBike && GUISettingss.isCameraReady){
					tempSoundData=new QuickMotoSoundData(Time.time-Recorder.Instance.StartTime,false);
					timesSoundedArray.Add(tempSoundData);
				}
				
				return;
			}
		
		}
		if(!playedOnce && !GUISettingss.isOnReplay && !myAudio.isPlaying && !hasEnded){//start
			playedOnce=true;
			myAudio.PlayOneShot(kickSound,GUISettingss.volumeFX);//plays kick sound
		
			if(isInGame && !isCrashedBike && GUISettingss.isCameraReady){
				tempSoundData=new QuickMotoSoundData(Time.time-Recorder.Instance.StartTime,0,1);
				timesSoundedArray.Add(tempSoundData);
			}
		}
		
		//idle or idle explosion loop
		if(isStarted && (Time.time - offsetTime)%60>timerLimit && !hasEnded){
			offsetTime=Time.time;
			timerLimit=Random.Range(2f,4f);
			
			if(!myAudio.isPlaying){//should already playing from the start
				myAudio.Play();
				if(isInGame && !isCrashedBike && GUISettingss.isCameraReady){
					tempSoundData=new QuickMotoSoundData(Time.time-Recorder.Instance.StartTime,1,0);
					timesSoundedArray.Add(tempSoundData);
				}
			}
			if(bikeRB.linearVelocity.magnitude<20){
				if(sndIdleExplodBike){//exploding sound effects
					myAudio.PlayOneShot(sndIdleExplodBike,Random.Range(GUISettingss.volumeFX*0.25f,GUISettingss.volumeFX));
				}
				if(isInGame && !isCrashedBike && GUISettingss.isCameraReady){
					tempSoundData=new QuickMotoSoundData(Time.time-Recorder.Instance.StartTime,true);
					timesSoundedArray.Add(tempSoundData);
				}
					
				
			}else if(isInGame && !isCrashedBike && GUISettingss.isCameraReady){
				tempSoundData=new QuickMotoSoundData(Time.time-Recorder.Instance.StartTime,false);
				timesSoundedArray.Add(tempSoundData);
			}
				
		}
		
		// After play starts, the delayed kick is started once, and the loop begins when the
		// elapsed time passes half the kick length times timeScale. For a 2 s kick at timeScale 1,
		// that is after 1 s.
		if(!isCrashedBike && !isStarted && GUISettingss.isPlayStarted){//startup sound
			if(!isStarting){
				StartCoroutine(PlayKickDelayed());
				isStarting=true;
				offsetTime2=Time.time;
			}
			timer2=Time.time-offsetTime2;
			if(timer2%60>(kickSound.length*Time.timeScale*0.5f)){
				myAudio.Play ();
				isStarted=true;
			}
		}
		
		
	}
	public virtual IEnumerator   PlayKickDelayed (){//called by update
		yield return new WaitForSeconds(6f);//everything has to load first
		myAudio.PlayOneShot(kickSound,GUISettingss.volumeFX);//play kick sound
		
	} 
	public virtual void   PlayCrash (){//crash noise
		GetComponent<AudioSource>().PlayOneShot(crashedSound,GUISettingss.volumeFX);
		if(isInGame && !GUISettingss.isOnReplay && GetComponent<RecordedCrash>())GetComponent<RecordedCrash>().RecordSoundData();//saves for replays
	} 
	public virtual void   PlayFade (){
		GetComponent<AudioSource>().PlayOneShot(fadeSound,GUISettingss.volumeFX);
	} 
	
	public virtual void   OnCollisionEnter (Collision collision){//side crash noise
		if(isCrashedBike && collision.contacts.Length!=0){
			ContactPoint contact = collision.contacts[0];
			// The crash sound plays only when the relative velocity along the first contact normal
			// is above 15.
			if(Vector3.Dot(collision.relativeVelocity,contact.normal.normalized)>15){
				PlayCrash();
			}
		}
	}
	public virtual void   PlayFrameData (float timefr){
		if(!Recorder.Instance.WillPlaySound){
			return ;
		}
		// At most one event is used per call. It is read in this order: withSmoke, then sPitch,
		// then sVolume, and anything else stops the audio.
		if(timesSounded.Length>latestFrame+1 && timefr>=timesSounded[latestFrame+1].timefr){
			latestFrame++;
			if(timesSounded[latestFrame].withSmoke){//idle sound
				myAudio.PlayOneShot(sndIdleExplodBike,Random.Range(GUISettingss.volumeFX*0.25f,GUISettingss.volumeFX));
			}else if(timesSounded[latestFrame].sPitch>0.5f && !myAudio.isPlaying){
				myAudio.Play();
			}else if(timesSounded[latestFrame].sVolume>0.5f){
				myAudio.PlayOneShot(kickSound,GUISettingss.volumeFX);
				
			}else{
				myAudio.Stop();
			}
		}
	}
		 
}
