using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
[System.Serializable]
public class Moto2 : MonoBehaviour
{	
	public Rigidbody rearWheel;
	public Rigidbody frontWheel;
	public Rigidbody rider;
	public float counterTorque;
	public Transform riderCenterOfMass;
	public Transform centerOfMass;
	public float maxAngularSpeed=9; //maximum rotation speed of wheels
	
	public ParticleSystem smokeEmmiter;//exhaust smoke
	
	public int flipCounter;//completed flips in the current jump
	public int playerNumber=0;
	
	//bike sounds
	public AudioClip sndStartBike;
	public AudioClip sndRunningBike;
	public AudioClip sndFadeBike;
	public float expFactor=.8f;
	
	public Transform[] fireworks;//firework prefabs
	private Vector3 forceVect;//forward vector applied to bike
	private Vector3 rotAxis;//wheel rotation axis
	public float motorInput;//throttle
	private float brake;//brake
	
	//engine states
	private Transform myTransform;
	private Rigidbody myRigidbody;
	private int engineState;
	private float startingTime;
	private float sndStartTime;
	private float timerLimit;
	private float offsetTime;
	
	private bool isInGame;
	private RecordMotoSound soundRec;
	private AudioSource myAudio;
	private float myAngle;
	private float prevAngle;
	private int flipStage;
	private int flipType;
	private int i;
	private Transform tempFW;
	//firework limit
	private int fireworkIndex;
	private int fireworksLimit = 10;
	private Vector3 fireworkPos;
	private Vector2 newPosition;
	private int fireworkDelay;
	
	private bool canMove = true;//for menu
	
	public static bool isFrontOnAir=false;
	public static bool isRearOnAir=false;
	public static bool frontPopped=false; //front wheel has lifted
	public static bool rearPopped=false; //rear wheel has lifted
	public static bool engineOn=true;
	public static Quaternion frontRot;
	public static Quaternion rearRot;
	public static float balance1=0.0f; //body lean
	public static float balance2=0.0f;
	
	public static bool isFrontOnAir2=false; 
	public static bool isRearOnAir2=false;
	public static bool frontPopped2=false;
	public static bool rearPopped2=false;
	public static bool engineOn2=true;
	public static Quaternion frontRot2;
	public static Quaternion rearRot2;
	
	private RiderAnimControl riderAnim;
	public virtual void  Awake (){
		//set a few static variables at beginning of level
		frontPopped=false;
		rearPopped=false;
		engineOn=true;
		
		frontPopped2=false;
		rearPopped2=false;
		engineOn2=true;
		
		isMobile=PlayIntroSound.mobile; //mobile or not
	}
	private float prevY;
	private bool isMobile;
	public virtual void  Start (){
		myTransform=transform;
		myRigidbody=GetComponent<Rigidbody>();
		rotAxis=-myTransform.forward; //wheel axis of rotation
		
		rider.centerOfMass=riderCenterOfMass.localPosition;
		myRigidbody.centerOfMass=centerOfMass.localPosition;//set playerrigidbody center of mass to bike center of mass
		rearWheel.maxAngularVelocity=maxAngularSpeed;//set wheel rotation speed
		frontWheel.maxAngularVelocity=maxAngularSpeed;
		myAudio=GetComponent<AudioSource>();
		myAudio.volume=GUISettingss.volumeFX;
		myAudio.velocityUpdateMode=AudioVelocityUpdateMode.Dynamic;
		
		isInGame=Application.loadedLevelName.Equals("Game");
		if(isInGame){//game recorder register
			Recorder.Instance.RegisterRecordedObject (myTransform, GetType().ToString(), false, true);
			soundRec=(RecordMotoSound)gameObject.AddComponent(typeof(RecordMotoSound));
			soundRec.InitScript(sndStartBike,sndRunningBike,sndFadeBike,GUISettingss.volumeFX);
		}
		
		// Any object name containing "2" makes this player 2, so bike names must not contain that
		// digit for player 1.
		playerNumber=(gameObject.name.Contains("2")==true)?(2):(1);
		riderAnim=(RiderAnimControl)rider.transform.parent.gameObject.GetComponent(typeof(RiderAnimControl)); //animator
		
		StartCoroutine (SwitchInterpolation ());
	}
	public virtual IEnumerator  SwitchInterpolation (){
		
		
		// This coroutine sets the default physics step. After 6 s interpolation and continuous
		// collision are turned off for the whole hierarchy, and 6 s later they are turned back on,
		// after a fixed step has run.
		Time.fixedDeltaTime = 0.05f;
		Rigidbody rigid =(Rigidbody)myTransform.GetComponent(typeof(Rigidbody));
		
		yield return new WaitForSeconds (6);
		SetInterpolationRecursively(myTransform,false);
		
		yield return new WaitForSeconds (6);
		yield return new WaitForEndOfFrame ();
		yield return new WaitForFixedUpdate ();
 
		SetInterpolationRecursively (myTransform, true);
 
	}
	public virtual void  Update (){
		//do not do anything special at loading, replaying, or end of level
		if((playerNumber==1 && !GUISettingss.isCameraReady) 
		   || (playerNumber==2 && (!GUISettingss.isCameraReady2 || GUISettingss.isEndReached)))
		{
			// Player 1 still reaches this block at the end of the race only while its camera is
			// not ready; player 2 stops as soon as the end is reached.
			if(GUISettingss.isEndReached){//at end of race
				if(smokeEmmiter.isPlaying){//turn off smoke
					smokeEmmiter.Stop();
				}
				if(myAudio.isPlaying){//turn off sound
					myAudio.Stop();
				}
			}	
			
			return;
		}
		
		
		// Exhaust smoke shows only below a speed of 20 and while the recorder is not paused.
		if(myRigidbody.linearVelocity.magnitude<20 && !Recorder.Instance.IsPause){//slow speed
			if(!smokeEmmiter.isPlaying){
				smokeEmmiter.Play();//turn on smoke
			}
		
		}else{
			if(smokeEmmiter.isPlaying){
				smokeEmmiter.Stop();//turn off smoke
			}
		}
		
		//do not play sound when replaying or when the rear wheel is frozen
		if(GUISettingss.isOnReplay || rearWheel.isKinematic){
				return;
		}
		
		if(((playerNumber==1 && !engineOn) ||(playerNumber==2 && !engineOn2)) ){//engine off
			myAudio.Stop();//stop sound
			if(isInGame){
				soundRec.AddFrameData(false,0,0.0f);
			}
			// engineState values: -1 fading, 0 initial, 1 idle, 2 starting, 3 running loop.
			engineState=1;//idle
		}else{
			// Throttle that matches the rear wheel's spin direction counts as coasting, not
			// revving, so the fade or idle branch runs instead of the start clip.
			if(Mathf.Sign(motorInput)==Mathf.Sign(rearWheel.angularVelocity.z)//spinning same way as throttle?
			   || motorInput==0 || brake!=0)//no gas or brake
			{//change sound
				if(engineState!=1){					
					if(engineState>1){
						// The fade clip starts later the slower the wheel spins. At angular speed
						// 2 it starts at 0.55 of its length; at 7.5 or more the offset is negative
						// and is reset to 0.
						sndStartTime=sndFadeBike.length*(0.75f-Mathf.Abs(rearWheel.angularVelocity.z)*0.1f);
						if(sndStartTime<0){
							sndStartTime=0;
						}
						if(sndStartTime>sndFadeBike.length){
							sndStartTime=0;
						}
						engineState=-1;
						myAudio.clip=sndFadeBike;//fading bike
						myAudio.time=sndStartTime;
						myAudio.Play();
						if(isInGame){
							soundRec.AddFrameData(true,2,sndStartTime);//record
						}
					}else if(engineState==0 || (engineState<0 && myAudio.time>=sndFadeBike.length*0.9f)){
						engineState=1;
						offsetTime=Time.time;
						timerLimit=Random.Range(2.5f,6.0f);
						myAudio.Stop();
						if(isInGame){
							soundRec.AddFrameData(false,0,0.0f);
						}
					}
				}
				
			}else if(brake==0){
				if(engineState<2){
					if(sndStartTime<0){
						sndStartTime=0;
					}
					if(sndStartTime>sndStartBike.length){
						sndStartTime=0;
					}
					myAudio.clip=sndStartBike;
					engineState=2;
					myAudio.volume=GUISettingss.volumeFX;
					startingTime=Time.time;
					// The start clip is offset by wheel speed, e.g. angular speed 5 gives 0.4 of
					// its length. The range checks above run before this assignment, so they test
					// the previous value.
					sndStartTime=sndStartBike.length*Mathf.Abs(rearWheel.angularVelocity.z)*0.08f;
					myAudio.time=sndStartTime;
					myAudio.Play();
					if(isInGame){
						soundRec.AddFrameData(true,0,sndStartTime);
					}
						
						
				}else if(engineState==2 && myAudio.time>=sndStartBike.length*0.9f){
					myAudio.clip=sndRunningBike;//running loop
					engineState=3;
					myAudio.volume=GUISettingss.volumeFX;
					myAudio.Play();
					if(isInGame){
						soundRec.AddFrameData(true,1,0.0f);
					}
						
						
				}
			}
		}
		
		if(!isInGame){
			return;
		}
		// Flips are tracked by the euler z angle in three quarter-turn stages (flipStage 0→1→2→0).
		// flipType stops a forward half-flip from being finished by a backward rotation.
		myAngle=myTransform.rotation.eulerAngles.z;
		if(isFrontOnAir && isRearOnAir){//both wheels clear
			if(myTransform.position.y > prevY){
				riderAnim.animString="Crazy";//crazy arms
			}else{
				riderAnim.animString="Surprise";//surprise feet!
			}
				
			
			// Both the angle and the angular velocity must increase, so the wrap from 359 to 0
			// never counts as forward progress.
			if(prevAngle<myAngle && myRigidbody.angularVelocity.z>0){//rotating forward
				if(myAngle>=90 && myAngle<180 && flipStage==0){//1 flip half way
					flipStage=1;
					flipType=1;
				}else if(myAngle>=180 && myAngle<270 && flipStage==1 && flipType==1){//2
					flipStage=2;
				}else if(myAngle>=270 && flipStage==2 && flipType==1){//1 flip
					flipStage=0;
					flipCounter++;
					//play fireworks
					for(i=0;i<fireworksLimit;i++){
						
						// Each completed flip spawns fireworksLimit fireworks. The fireworks array
						// must not be empty, or the random index is out of range.
						fireworkIndex=Random.Range(0,fireworks.Length);
						// The integer Random.Range excludes its upper bound, so the lifetime is 1
						// to 6.
						fireworkDelay=Random.Range(1,7);
						newPosition = Random.insideUnitCircle * Random.Range(100,200);
						
						// Fireworks are placed ahead of the bike along 5 s of its current
						// velocity, at a 100–200 radius offset and 150 further along z.
						fireworkPos=myRigidbody.position + myRigidbody.linearVelocity*5.0f + new Vector3(newPosition.x, newPosition.y, 150);
						tempFW=Instantiate(fireworks[fireworkIndex], fireworkPos, Quaternion.identity) as Transform;
						((FireworkControl)tempFW.GetComponent(typeof(FireworkControl))).timeLimit=fireworkDelay;
					}
				}
			}else if(prevAngle>myAngle && myRigidbody.angularVelocity.z<0){//same but rotating the opposite way
				if(myAngle<=270 && myAngle>180 && flipStage==0){
					flipStage=1;
					flipType=2;
				}else if(myAngle<=180 && myAngle>90 && flipStage==1 && flipType==2){
					flipStage=2;
				}else if(myAngle<=90 && flipStage==2 && flipType==2){
					flipStage=0;
					flipCounter++;
				
					for(i=0;i<fireworksLimit;i++){
						
						fireworkIndex=Random.Range(0,fireworks.Length);
						fireworkDelay=Random.Range(1,7);
						newPosition = Random.insideUnitCircle * Random.Range(100,200);
						
						fireworkPos=myRigidbody.position + myRigidbody.linearVelocity*5.0f + new Vector3(newPosition.x, newPosition.y, 150);
						tempFW=Instantiate(fireworks[fireworkIndex], fireworkPos, Quaternion.identity) as Transform;
						((FireworkControl)tempFW.GetComponent(typeof(FireworkControl))).timeLimit=fireworkDelay;
					}
				}
			}
		}else{//a wheel on ground
			// Touching the ground resets the flip stages, so a flip only counts when it is
			// completed within one airborne stretch.
			if(riderAnim.animString!="Look Back"){
				riderAnim.animString="Riding";
			}
			flipStage=0;
			flipCounter=0;
			flipType=0;
			fireworkPos=Vector3.zero;
		}
		prevY=myTransform.position.y;
		prevAngle=myAngle;
		
		if((isFrontOnAir && isRearOnAir)|| riderAnim.isCrashed){//finer physics step in the air or when crashed
			Time.fixedDeltaTime = 0.025f;
		}else{
			Time.fixedDeltaTime = 0.05f;
		}
	}
	public virtual void  StopAudio (){//stops noises
		rearWheel.angularVelocity=Vector3.zero;
		rearWheel.isKinematic=true;
		myAudio.Stop();
		// soundRec exists only in the Game level, so this call requires that scene.
		soundRec.AddFrameData(false,0,0.0f);
	}
	public virtual void  FixedUpdate (){
		
		// The bike body's spin is capped at 0.8 rad/s in every frame, before any early return.
		if(myRigidbody.angularVelocity.magnitude>0.8f){
			myRigidbody.angularVelocity=myRigidbody.angularVelocity.normalized*0.8f;//rotation limit
			
		}
		
		//center of mass moves off wheels if player dead, all way above
		if((playerNumber==1 && GUISettingss.isPilotCrashed) || (playerNumber==2 && GUISettingss.isPilot2Crashed) ){
			// Moving the centre of mass far off the body keeps a crashed bike from righting
			// itself.
			myRigidbody.centerOfMass=new Vector3(-10,40,0);
			return;
		}
		
		//do nothing if in first/end of level
		if((playerNumber==1 && !GUISettingss.isCameraReady) || (playerNumber==2 && !GUISettingss.isCameraReady2)){
			if(!GUISettingss.isOnReplay){
				// While the camera is not ready and no replay is running, the bike is frozen. It
				// is made dynamic again below once play is allowed.
				myRigidbody.isKinematic=true;
				return;
			}
		}
		
		if( GUISettingss.isEndReached || !(GUISettingss.canPlay) ||GUISettingss.isOnReplay ||!canMove){
			return;
		}
		if(myRigidbody.isKinematic){//go back to normal
			myRigidbody.isKinematic=false;
		}
		
		//read controller
		if(GUINavegation.paused){
			motorInput=0.0f;
			brake=0;
		}else{
			brake=0;
			motorInput=0;
			// Lean is reset every step, and each input adds ±1. Opposite inputs cancel, and the
			// total is not clamped here.
			balance1=0.0f;
			balance2=0.0f;
				
			if(playerNumber==1){
				//"classic"-brake on B, else, brake on A
				if(GUISettingss.classicControl){
					if(InputManager.GetButton("B",1)){//Player 1 buttons
						brake=1;
					}
							
					if(InputManager.GetButton("A",1)){
						motorInput += 1;
					}
					if(InputManager.GetButton("SLB",1)){
						brake=1;
					}
				}else{
					if(InputManager.GetButton("A",1)){
						brake=1;
					}
							
					if(InputManager.GetButton("B",1)){
						motorInput += 1;
					}
					if(InputManager.GetButton("SLB",1)){
						motorInput -= 1;
					}
				}
				if(InputManager.GetButton("X",1)){//Player 1 buttons
					motorInput -= 1;//reverse
				}
				if(InputManager.GetButton("RT",1)){
					motorInput += 1;
				}
				if(InputManager.GetButton("LT",1)){
					motorInput -= 1;
				}
				if(InputManager.GetButton("SRB",1)){
					motorInput += 1;
				}
				//body lean
				if(InputManager.GetButton("DPL",1)){
					balance1 -= 1;
				}
				if(InputManager.GetButton("DPR",1)){
					balance1 += 1;
				}
				if(InputManager.GetButton("DPU",1)){
					balance1 += 1;
				}
				if(InputManager.GetButton("DPD",1)){
					balance1 -= 1;
				}
				if(InputManager.GetButton("SLT",1)){
					balance1 -= 1;
				}
				if(InputManager.GetButton("SRT",1)){
					balance1 += 1;
				}
				//analog stick
				if(InputManager.GetAxis("LX",1)>0.5f){
					balance1 += 1;
				}
				if(InputManager.GetAxis("LY",1)>0.5f){		
					balance1 += 1;		
				}
				if(InputManager.GetAxis("LX",1)<-0.5f){
					balance1 -= 1;
				}
				if(InputManager.GetAxis("LY",1)<-0.5f){
					balance1 -= 1;
				}
				balance1 += Input.GetAxis("Body Lean");//keyboard input
				
				motorInput+= Input.GetAxis("Acceleration");
				brake+= Input.GetAxis("Brake");
				if(isMobile && !GUISettingss.multiplayer){//mobile has different controls
					brake+=GUIGameMobile.brake;
					motorInput+=GUIGameMobile.motorInput;
					balance1+= GUIGameMobile.balance ;
				}
			}else{
				//brake or throttle on two buttons, default, A throttle
				if(GUISettingss.classicControl){
					if(InputManager.GetButton("B",2)){//same for player 2
						brake=1;
					}
							
					if(InputManager.GetButton("A",2)){
						motorInput += 1;
					}
					if(InputManager.GetButton("SLB",2)){
						brake=1;
					}
				}else{
					if(InputManager.GetButton("A",2)){
						brake=1;
					}
							
					if(InputManager.GetButton("B",2)){
						motorInput += 1;
					}
					if(InputManager.GetButton("SLB",2)){
						motorInput -= 1;
					}
				}
				if(InputManager.GetButton("X",2)){
					motorInput -= 1;
				}
				if(InputManager.GetButton("RT",2)){
					motorInput += 1;
				}
				if(InputManager.GetButton("LT",2)){
					motorInput -= 1;
				}
				if(InputManager.GetButton("SRB",2)){
					motorInput += 1;
				}
				//body lean
				if(InputManager.GetButton("DPL",2)){
					balance2 -= 1;
				}
				if(InputManager.GetButton("DPR",2)){
					balance2 += 1;
				}
				if(InputManager.GetButton("DPU",2)){
					balance2 += 1;
				}
				if(InputManager.GetButton("DPD",2)){
					balance2 -= 1;
				}
				if(InputManager.GetButton("SLT",2)){
					balance2 -= 1;
				}
				if(InputManager.GetButton("SRT",2)){
					balance2 += 1;
				}
				//analog stick
				if(InputManager.GetAxis("LX",2)>0.5f){
					balance2 += 1;
				}
				if(InputManager.GetAxis("LY",2)>0.5f){
					balance2 += 1;
				}
				if(InputManager.GetAxis("LX",2)<-0.5f){
					balance2 -= 1;
				}
				if(InputManager.GetAxis("LY",2)<-0.5f){
					balance2 -= 1;
				}
				balance2 +=Input.GetAxis("Body Lean 2");//keyboard input
				
				motorInput+= Input.GetAxis("Acceleration 2");
				brake+= Input.GetAxis("Brake 2");
				if(isMobile && GUISettingss.multiplayer ){//mobile input
					brake+=GUIGameMobile.brake;
					motorInput+=GUIGameMobile.motorInput;
					balance2+= GUIGameMobile.balance ;
				}
			}
		}
		
		// Several buttons can stack, e.g. RT+SRB gives 2, so throttle and brake are clamped to
		// [-1, 1].
		motorInput=Mathf.Clamp(motorInput,-1f,1f);//clamp input
		brake=Mathf.Clamp(brake,-1f,1f);
		
		//wheelspeed
		if(brake==0){//when not braking
			if((playerNumber==1 && engineOn) || (playerNumber==2 && engineOn2)){//when engine is on
				// Throttle torque is applied only without brake and with this player's engine on.
				// Any nonzero brake value, even a negative axis, takes the brake path.
				rearWheel.AddTorque(rotAxis.normalized*motorInput*80000);//rotational force
			}
		}else{
			// A velocity-change torque of minus the spin stops the wheels within one step.
			rearWheel.AddTorque(-rearWheel.angularVelocity,ForceMode.VelocityChange);//brake
			frontWheel.AddTorque(-frontWheel.angularVelocity,ForceMode.VelocityChange);//brake
			
		}
		forceVect=myTransform.right;//direction of bike motions
		forceVect.z=0;		
	}
	/// <summary>
	/// Joints breaking means the rider has come off. The impulse is applied only once, guarded by
	/// isCrashed.
	/// </summary>
	public virtual void  OnJointBreak (float breakForce){//rider crash
		if(GUISettingss.isOnReplay){//end for replay
			return;
		}
		if(!riderAnim.isCrashed){//animation
			riderAnim.isCrashed=true;
			Debug.Log("Force to Rider");
			rider.AddForce((myTransform.up+myTransform.right)*2000,ForceMode.Impulse);
		}
	}
	public virtual void  SetMove (bool can){//allow player to move
		canMove=can;
	}
	/// <summary>
	/// Applies to every rigidbody under trns, including the wheels and the rider.
	/// </summary>
	public virtual void  SetInterpolationRecursively (Transform trns, bool itrpl){
		Rigidbody rgB=(Rigidbody)trns.GetComponent(typeof(Rigidbody));
		if(rgB){
			if(itrpl){
				rgB.interpolation=RigidbodyInterpolation.Interpolate;
				rgB.collisionDetectionMode=CollisionDetectionMode.Continuous;
			}else{
				rgB.interpolation=RigidbodyInterpolation.None;
				rgB.collisionDetectionMode=CollisionDetectionMode.Discrete;
				
			}
				
		}
		foreach (Transform child in trns) {//repeat for every child
			SetInterpolationRecursively(child,itrpl);
		}
	}
		 
}
