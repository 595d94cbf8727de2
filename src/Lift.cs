/*
 * Drives a lift platform by force on its rigidbody. Once something lands on top, it waits
 * delayTime, pushes up for waitTime, then pushes down again. While the track is edited, the body
 * stays kinematic and Update fits the joint limit and force to the grandparent's scale. In the
 * Game scene the lift registers with Recorder, and an added RecordedAnimatedObject logs its sounds
 * for replay.
 */
using UnityEngine;

[System.Serializable]
public class Lift : MonoBehaviour {

	public  float pushForce;
	public  float delayTime;
	public  float waitTime;
	public AudioClip upListSound;
	public AudioClip downLiftSound;

	bool isWaiting = false;
	float timer;
	float offsetTime;
	float innerTime;
	ConfigurableJoint myJoint;
	Rigidbody myRigidbody;
	bool isBig;
	bool isSounding;
	bool isInGame;

	private Transform myTransform;

	RecordedAnimatedObject soundRec;
	
	AudioSource myAudio;

		// Use this for initialization
		public virtual void  Start (){
						myAudio = GetComponent<AudioSource>();
		myTransform=transform;
		myRigidbody = GetComponent<Rigidbody> ();
		myJoint = GetComponent (typeof(ConfigurableJoint)) as ConfigurableJoint;
		isInGame = (Application.loadedLevelName.Equals("Game"));
		if (isInGame) {
			Recorder.Instance.RegisterRecordedObject(myTransform, this.GetType().ToString(), true, false);
			soundRec = gameObject.AddComponent(typeof(RecordedAnimatedObject)) as RecordedAnimatedObject;
			soundRec.InitScript(upListSound, downLiftSound, GUISettingss.volumeFX);
		}
		}
		
		// Update is called once per frame
		public virtual void  Update (){
		myRigidbody.isKinematic = !GUISettingss.isPlayStarted;
		if (GUISettingss.isPlayStarted) return;
		// Crossing scale 90 halves or doubles pushForce, so switching back restores the original
		// force. A scale of exactly 90 changes nothing.
		if (myTransform.parent.parent.localScale.x < 90 && isBig)
		{
			myJoint.anchor = new Vector3(0F,1.025001F,0F);
			pushForce *= 0.5F;
			SoftJointLimit limit = myJoint.linearLimit;
			limit.limit = 10f;
			myJoint.linearLimit = limit;
			isBig = false;
		}
		else
			if (myTransform.parent.parent.localScale.x > 90 && !isBig)
			{
				
				myJoint.anchor = new Vector3(0F,1.025001F,0F);
				SoftJointLimit limit = myJoint.linearLimit;
				limit.limit = 11.45F;
				myJoint.linearLimit = limit;
				pushForce *= 2.0F;
				isBig = true;
			}
		}
		
		public virtual void  FixedUpdate (){
		if (!GUISettingss.isPlayStarted)
			return;
		if (isWaiting){
			timer = Time.time - offsetTime;
			
			// Times run modulo 60 from contact. For example, with delay 2 and wait 3 the lift
			// pushes up from 2 to 5 seconds, then waiting ends and the downward push resumes.
			if (timer%60f > delayTime){
				myRigidbody.AddForce(Vector3.up * pushForce);
				
				if (!isSounding){
					myAudio.PlayOneShot(upListSound,GUISettingss.volumeFX);
					if (isInGame && GUISettingss.isCameraReady){
						// Sound code 0 marks up and 1 marks down; both are logged only once the
						// camera is ready.
						soundRec.RecordSoundData(Time.time - Recorder.Instance.StartTime,0);
					}
					isSounding = true;
				}
			}
			if (timer%60f > delayTime+waitTime){
				isWaiting = false;
				myAudio.PlayOneShot(downLiftSound,GUISettingss.volumeFX);
				if (isInGame && GUISettingss.isCameraReady){
					soundRec.RecordSoundData(Time.time - Recorder.Instance.StartTime,1);
				}
			}
		}
		else{
			myRigidbody.AddForce(Vector3.up * -pushForce);
		}
		}
		
		public virtual void  OnCollisionEnter (Collision collision){
		if (GUISettingss.isOnReplay) return;
		// Starts a cycle only for bodies above the lift's origin that are not on layers 8, 10 or
		// 12. Layer 8 is where BarDetonator moves exploded bars.
		if ( !isWaiting && collision.gameObject.layer!=8 &&  collision.gameObject.layer!=10 && collision.gameObject.layer!=12 && (myTransform.InverseTransformPoint(collision.gameObject.transform.position).y > 0)){
			isWaiting = true;
			isSounding = false;
			offsetTime = Time.time;
			
		}
		}
		}
