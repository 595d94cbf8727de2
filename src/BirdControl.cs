/*
 * Flies a bird by moving and turning its parent transform each frame along one of two random
 * paths, choosing a new one once the current path's limit is passed. Timers switch between glide
 * and flap animations and play a call sound at random intervals, and everything halts while the
 * Recorder reports pause, playback end or stopping.
 */
using UnityEngine;

[System.Serializable]
public class BirdControl : MonoBehaviour {
	public float linearSpeed;
	public float angleSpeed;
	private float angleLimit;
	private float currAngle;
	private float distanceLimit;
	private float currDistance;
	private float currPath;
	/// <summary>
	/// Paths are chosen with the integer Random.Range(0, 2), giving 0 (straight, limited by
	/// distance) or 1 (turning, limited by accumulated angle).
	/// </summary>
	private int availablePaths =2;
	private Vector3 rotationVect;
	private Transform parentTransform;

	private float flapAnimSpeed = 2.0f;
	private float idleAnimSpeed = 1.0f;


	private int state;
	private float timer;
	private float offsetTime;
	private float timerLimit;
	private float soundTime;
	private float soundOffsetTime;
	// Use this for initialization
	public virtual void Start () {
		GetComponent<Animation>().wrapMode = WrapMode.Loop;
		GetComponent<Animation>().Stop();

		currPath = Random.Range(0,availablePaths);

		// Rotation per unit of angleSpeed: a yaw of -1 or +1 picks the turn direction, while small
		// x and z values add a slight pitch and roll drift.
		rotationVect = new Vector3(Random.Range(-0.1f,0.1f),Random.Range(0,2)==0?-1:1,Random.Range(-0.1f,0.1f));

		if(currPath == 1){
			// The other path's limit stays 0, but its counter never grows on this path, so it
			// never ends the path early.
			angleLimit = Random.Range(20,360);
		}else{
			distanceLimit = Random.Range(300.0f,600.0f);
		}
		parentTransform = transform.parent;
		GetComponent<Animation>().CrossFade("Planeo");

		timerLimit = Random.Range(60.0f,180.0f);
		soundTime = Random.Range(120.0f,240.0f);
		offsetTime = Time.time;
		soundOffsetTime = Time.time;
	}
	
	// Update is called once per frame
	public virtual void Update () {

		if(Recorder.Instance.IsPause || Recorder.Instance.IsPlaybackEnded || Recorder.Instance.isStopping){
			if(GetComponent<Animation>().isPlaying){
				GetComponent<Animation>().Stop();
			}
			if(GetComponent<AudioSource>() && GetComponent<AudioSource>().isPlaying){
				GetComponent<AudioSource>().Stop();
			}
			return;
		}else{
			if(!GetComponent<Animation>().isPlaying){
				GetComponent<Animation>().Play();
			}
		}

		if(currAngle > angleLimit || currDistance > distanceLimit){
			currAngle = 0;
			currDistance = 0;
			currPath = Random.Range(0,availablePaths);
			angleLimit = currPath == 1 ? Random.Range(20,360) : 0;
			distanceLimit = currPath == 0 ? Random.Range(300.0f,600.0f) : 0;
			rotationVect = new Vector3(Random.Range(-0.1f,0.1f),Random.Range(0,2)==0?-1:1,Random.Range(-0.1f,0.1f));
		}else{

			if(currPath == 1){
				currAngle += angleSpeed * Time.deltaTime;

				// Euler x between 20 and 340 means the bird is pitched more than 20 degrees either
				// way, so the drift sign is flipped to steer it back toward level.
				if(parentTransform.rotation.eulerAngles.x > 20 && parentTransform.rotation.eulerAngles.x < 340){
					rotationVect.x = -rotationVect.x;
				}
				
				if(parentTransform.rotation.eulerAngles.z > 20 && parentTransform.rotation.eulerAngles.z < 340){
					rotationVect.z = -rotationVect.z;
				}

				parentTransform.Rotate(rotationVect * angleSpeed * Time.deltaTime);
			}else{
				currDistance += linearSpeed * Time.deltaTime;
			}
			
			parentTransform.position += parentTransform.forward * Time.deltaTime * linearSpeed;
		}

		if(parentTransform.position.y < GUISettingss.birdLimitY*0.75f){
			parentTransform.position = new Vector3(parentTransform.position.x,parentTransform.position.y + Time.deltaTime*linearSpeed,parentTransform.position.z);
		}

		timer =  Time.time - offsetTime; 
		if (timer > timerLimit) {
			// After 60 to 180 seconds of gliding, the flap animation plays forward at double
			// speed, is reversed near 90% of its length, and returns to gliding once it rewinds
			// below 10%, which re-arms the timer.
			if(state == 0){
				state = 1;
				GetComponent<Animation>()["Aleteo"].speed = flapAnimSpeed;
				GetComponent<Animation>().CrossFade("Aleteo");
			}else if(state == 1){
				if (GetComponent<Animation>()["Aleteo"].time >= GetComponent<Animation>()["Aleteo"].length * 0.9f)
				{
					state = 2;
					GetComponent<Animation>()["Aleteo"].speed = -flapAnimSpeed;
					GetComponent<Animation>().CrossFade("Aleteo");
				}
			}else{
				if (GetComponent<Animation>()["Aleteo"].time <= GetComponent<Animation>()["Aleteo"].length * 0.1f)
				{
					state = 0;
					GetComponent<Animation>().CrossFade("Planeo");

					timerLimit = Random.Range(60.0f,180.0f);
					offsetTime = Time.time;
				}
			}
		}
		timer =  Time.time - soundOffsetTime; 
		if (timer > soundTime) {
			if(GetComponent<AudioSource>()){
				GetComponent<AudioSource>().pitch = Random.Range(0.9f,1.1f);
				GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
				GetComponent<AudioSource>().Play();

				soundTime = Random.Range(120.0f,240.0f);
				soundOffsetTime = Time.time;
			}
		}
	}

}
