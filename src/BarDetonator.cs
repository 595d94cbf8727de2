/*
 * Turns a track bar into an obstacle that explodes when both motorcycle wheels touch it at once,
 * and otherwise plays a bump sound scaled by impact speed. In single player, before play and
 * during replay, Update restores the bar to layer 11 and makes it visible again. In the Game
 * scene, bump sounds are logged into a list that starts with a time-zero entry. On replay that
 * list becomes an array, and PlayFrameData steps through it.
 */
using UnityEngine;

[System.Serializable]
public class BarDetonator : MonoBehaviour{

	public AudioClip sndExplosion;
	public AudioClip obstacleSound;
	public Renderer[] otherRenderers;

	bool hasDetonated = false;
	Collider[] nearColliders;
	Collider iterCollider;
	int colLayer;
	DetonatorForce detForce;
	AudioSource myAudio;
	bool touchedFrontWheel;
	bool touchedRearWheel;
	private Rigidbody myRigidbody;
	QuickSoundData[] timesSounded;
	System.Collections.Generic.List<QuickSoundData> timesSoundedArray;
	QuickSoundData tempSoundData;
	bool isIngame;
	float impactvel;
	float theVolume;
	/// <summary>
	/// Index of the last replayed sound entry. Entry 0 is the time-zero placeholder, so playback
	/// starts by comparing against entry 1.
	/// </summary>
	int latestFrame=0;
	int i;
	int j;

	private Transform myTransform;
	private bool wereEnabled;
	private TrackElementControl parentControl = null;

	// Use this for initialization
	public virtual void  Start (){
		myRigidbody = GetComponent<Rigidbody> ();
		myTransform = transform.Find ("Collider");
		parentControl =(transform.parent.gameObject.GetComponent(typeof(TrackElementControl)) as TrackElementControl);
		detForce = GetComponent(typeof(DetonatorForce)) as DetonatorForce;
		myAudio = GetComponent<AudioSource>();
		isIngame = Application.loadedLevelName.Equals("Game");
		timesSoundedArray = new System.Collections.Generic.List<QuickSoundData>();
		timesSoundedArray.Add(new QuickSoundData(0F,0,0));
		timesSounded = null;
		wereEnabled = false;
		// wereEnabled becomes true if any extra renderer starts enabled. With an empty array it
		// stays false.
		for ( j=0;j<otherRenderers.Length;j++){
			if (otherRenderers[j].enabled){
				wereEnabled = true;
				break;
			}
		}
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if (!GUISettingss.multiplayer){
			if (!GUISettingss.isPlayStarted || GUISettingss.isOnReplay){
				StopCoroutine("DetonateMe");
				hasDetonated = false;
				SetLayer(11);
				gameObject.GetComponent<Renderer>().enabled = true;
				// Outside the Game scene with a non-dynamic parent, the extra renderers follow the
				// rigidbody: they show while it is kinematic and hide otherwise. A dynamic parent
				// always hides them.
				if (!isIngame && !parentControl.isDynamic){
					if (myRigidbody.isKinematic && !wereEnabled){
						wereEnabled = true;
					}
					else
						if (!myRigidbody.isKinematic && wereEnabled){
							wereEnabled = false;
						}
				}
				else if (parentControl.isDynamic && wereEnabled){
					wereEnabled = false;
				}
				for (j=0;j<otherRenderers.Length;j++){
					if (otherRenderers[j] != null)
						otherRenderers[j].enabled = wereEnabled;
				}
			}
		}
		if (isIngame){
			if (Recorder.Instance.IsRestart){
				timesSoundedArray = new System.Collections.Generic.List<QuickSoundData>();
				timesSoundedArray.Add(new QuickSoundData(0F,0,0));
				timesSounded = null;
				latestFrame = 0;
			}
		}
		if (GUISettingss.isOnReplay)
		{
			if (timesSounded == null) 
			{
				timesSounded = timesSoundedArray.ToArray();
			}
			// While paused, latestFrame keeps its place. Stopping rewinds it to the placeholder
			// entry.
			if (Recorder.Instance.IsPause) return;
			if (Recorder.Instance.IsStopping)
			{
				latestFrame = 0;
			}
			else
				if (Recorder.Instance.IsPlayback){
					PlayFrameData(Time.time - Recorder.Instance.StartTime);
				}
		}
	}
	
	public virtual void  OnCollisionEnter (Collision collision){
		if (GUISettingss.isOnReplay) return;
		// Wheel flags are set on enter and cleared on exit, so detonation needs both wheels
		// touching together, not one after the other.
		if (!touchedFrontWheel && collision.gameObject.name == "FrontWheel"){
			touchedFrontWheel = true;
		}
		else
			if (!touchedRearWheel && collision.gameObject.name == "RearWheel"){
				touchedRearWheel = true;
			}
			if (!hasDetonated && touchedFrontWheel && touchedRearWheel && !GUISettingss.isOnReplay){
				// Looks within 200 units for the first collider named Hips and marks the
				// RiderAnimControl on its parent as crashed, unless it already is.
				nearColliders = Physics.OverlapSphere(transform.position, 200.0F);
				for (i=0;i<nearColliders.Length;i++){
					if (nearColliders[i].name == "Hips"){
						if ((nearColliders[i].transform.parent.gameObject.GetComponent(typeof(RiderAnimControl)) as RiderAnimControl).isCrashed) break;
						(nearColliders[i].transform.parent.gameObject.GetComponent(typeof(RiderAnimControl)) as RiderAnimControl).isCrashed = true;
						break;
					}
				}
				hasDetonated = true;
				DetonateMe();
			}
			else
				if (collision.contacts.Length!=0){
					// Only speed along the first contact normal counts. For example, 35 gives
					// (35-10)*0.02 = 0.5 times the effects volume, and 10 or less plays nothing.
					impactvel = Vector3.Dot(collision.relativeVelocity, collision.contacts[0].normal.normalized);
					if (impactvel > 10F){
						myAudio.pitch = Random.Range(0.7F, 1.4F);
						theVolume = GUISettingss.volumeFX * ((impactvel-10F)*0.02F);
						myAudio.PlayOneShot(obstacleSound, theVolume);
						if (isIngame){
							// Pitch and volume are stored as bytes in hundredths. For example,
							// pitch 1.234 is stored as 123 and replays as 1.23.
							tempSoundData = new QuickSoundData(Time.time - Recorder.Instance.StartTime, FloatToByte(myAudio.pitch), FloatToByte(theVolume));
							timesSoundedArray.Add(tempSoundData);
						}
					}
				}
		}
		
		public virtual void  OnCollisionExit (Collision collision){
		if (touchedFrontWheel && collision.gameObject.name == "FrontWheel"){
			touchedFrontWheel = false;
		}
		else
			if (touchedRearWheel && collision.gameObject.name == "RearWheel"){
				touchedRearWheel = false;
			}
		
		}
		
		public virtual void  DetonateMe (){
		(GetComponent(typeof(Detonator)) as Detonator).Explode();
		myAudio.PlayOneShot(sndExplosion,GUISettingss.volumeFX);
		gameObject.GetComponent<Renderer>().enabled = false;
		for (j=0;j<otherRenderers.Length;j++){
			if (otherRenderers[j] != null)
				otherRenderers[j].enabled = false;
		}
		SetLayer(8);
		}
		
		public virtual void  PlayFrameData ( float timefr  ){
		if (!Recorder.Instance.WillPlaySound)
			return;
		if (timesSounded.Length > latestFrame+1)
		{
			
			// Plays at most one logged sound per call, once playback time reaches the next entry's
			// time.
			if (timefr >= timesSounded[latestFrame+1].timefr){
				latestFrame ++;
				myAudio.pitch = ByteToFloat(timesSounded[latestFrame].sPitch);
				myAudio.PlayOneShot(obstacleSound, ByteToFloat(timesSounded[latestFrame].sVolume));
				
			}
		}
		}
		
		
		public virtual byte  FloatToByte ( float value  ){
		if (value > 1F)
			return 100;
		else
			return (byte)(value*100F);
		}
		
		public virtual float  ByteToFloat ( byte value  ){
		return value*0.01F;
		}
		public virtual void  SetLayer ( int newLayer   ){
		gameObject.layer = newLayer;

		// Expects children of the Collider child named Part1 to PartN, where N is its child count.
		for (i=1; i<=myTransform.childCount;i++){
			myTransform.Find("Part"+i).gameObject.layer = newLayer;
		}
		}
		}
