/*
 * Lights a checkpoint mesh and plays a sound when a rider passes through its trigger, recording
 * the spot in GUISettingss so play can resume from it. state tracks the first rider and state2 the
 * second in game mode 2, and the mesh shows while either is set. Before play, Update clears
 * checkpoints the restart list no longer holds. During replay it relights the mesh at the time
 * stored in frame.
 */
using UnityEngine;

[System.Serializable]
public class Checkpoint : MonoBehaviour {

	public GameObject onMesh;
	public Renderer obstacleRenderer;
	public AudioClip checkSound;
	private Transform myTransform;
	AudioSource myAudio;
	/// <summary>
	/// Run time of the first rider's activation, set only in the Game scene and only outside game
	/// mode 2.
	/// </summary>
	float frame = -10F;
	bool isInGame;
	bool wasActivated;
	int state = 0;
	int state2 = 0;

		// Use this for initialization
		public virtual void  Start (){
		isInGame = (Application.loadedLevelName == "Game");
		myTransform = transform;
		myAudio = GetComponent<AudioSource>();
		state = 0;
		state2 = 0;
		}
		
		// Update is called once per frame
		public virtual void  Update (){
		if (GUISettingss.isOnReplay)
		{
			if (state != 0){
				// Playback time below frame turns the mesh off, so it can relight once time passes
				// frame again.
				if (Time.time-Recorder.Instance.StartTime < frame){
					state = 0;
					onMesh.SetActive(false);
				}
			}
			if (Recorder.Instance.IsRestart){
				state = 0;
				onMesh.SetActive(false);
				frame = -1f;
			}
			if (Recorder.Instance.IsPause) return;
			
			
			if (state == 0)
				if (Recorder.Instance.IsPlayback){
					if (Time.time - Recorder.Instance.StartTime >= frame){
						state = 1;
						onMesh.SetActive(true);
						myAudio.PlayOneShot(checkSound, GUISettingss.volumeFX);
					}
				}
		}
		else
			if (!GUISettingss.isPlayStarted && GUISettingss.canPlay){

				if (!isInGame){
					if (state != 0){
						state = 0;
						// Outside the Game scene the mesh stays on while the second rider still
						// holds this checkpoint.
						if (state2 == 0)
							onMesh.SetActive(false);
					}
				}
				else{
					wasActivated = false;
					// In the Game scene the mesh stays lit if this checkpoint's name is in
					// GUISettingss.checkpoints.
					for ( int i = 0; i < GUISettingss.checkpoints.Count; i++){
						if ((GUISettingss.checkpoints[i] as string).Equals(myTransform.name)){
							wasActivated = true;
							break;
						}
					}
					if (!wasActivated && state != 0){
						state = 0;
						onMesh.SetActive(false);
						frame = -1f;
					}
				}
			}
			else
				if (GUISettingss.gameMode == 2 && !GUISettingss.isPlayStarted2 && GUISettingss.canPlay){
					if (state2 != 0){
						state2 = 0;
						if (state == 0)
							onMesh.SetActive(false);
					}
				}
		
		}
		
		public virtual void  OnTriggerEnter ( Collider other  ){
		if (GUISettingss.gameMode == 2){
			Transform root = other.transform.root;
			// In game mode 2 the riders are told apart by root name. Each one triggers only while
			// not crashed and before the end is reached.
			if (root.name.Contains("Moto2") && state2 == 0 && !GUISettingss.isPilot2Crashed && !GUISettingss.isEndReached){
				state2 = 1;
				onMesh.SetActive(true);
				myAudio.PlayOneShot(checkSound, GUISettingss.volumeFX);
				if (isInGame){
					GUISettingss.checkpoint2 = myTransform.position;
					GUISettingss.checkpointR2 = myTransform.rotation;
					GUISettingss.checkpoints2.Add(myTransform.name);
				}
				
				Debug.Log("Moto 2");
			}
			else if (root.name.Contains("Moto(Clone)") && state == 0 && !GUISettingss.isPilotCrashed && !GUISettingss.isEndReached){
				state = 1;
				onMesh.SetActive(true);
				myAudio.PlayOneShot(checkSound, GUISettingss.volumeFX);
				if (isInGame){
					GUISettingss.checkpoint = myTransform.position;
					GUISettingss.checkpointR = myTransform.rotation;
					GUISettingss.checkpoints.Add(myTransform.name);
				}
				Debug.Log("Moto 1");
			}
		}
		else
			if (other.gameObject.name.Contains("Moto") && state == 0  && !GUISettingss.isPilotCrashed && !GUISettingss.isEndReached){
				state = 1;
				onMesh.SetActive(true);
				myAudio.PlayOneShot(checkSound, GUISettingss.volumeFX);
				if (isInGame){
					GUISettingss.checkpoint = myTransform.position;
					GUISettingss.checkpointR = myTransform.rotation;
					GUISettingss.checkpoints.Add(myTransform.name);
					frame = Time.time - Recorder.Instance.StartTime;
				}
			}
		
		}
		}
