/*
 * Keeps one shared Recorder whose public flags (recording, playback, pause, stopping, restart,
 * ended) every Recorded* component polls in its own Update, and whose tables hold their recorded
 * lists. StartRecording sets startTime, and all stamps are seconds since then. StartPlayback
 * resets startTime so those stamps replay on the same elapsed clock, while PausePlayBack saves the
 * elapsed time so playback can resume from it. The recorder also stores spawn and removal events
 * for two bikes and replays them by creating and destroying static bike prefabs, with ghost copies
 * when ghosts were requested.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One bike event: bike indexes the bikes and ghostBikes arrays, timefr is seconds since StartTime,
/// and isToDestroy marks a removal rather than a spawn.
/// </summary>
public class InstanceData {
	public int bike;
	public float timefr;
	public int bikeStyle;
	public Vector3 pos;
	public Quaternion rot;
	public bool isToDestroy;
	
	public InstanceData(int bike, int bikeStyle, float timefr, Vector3 pos, Quaternion rot, bool isToDestroy){
		this.bike = bike;
		this.timefr = timefr;
		this.pos = pos;
		this.rot = rot;
		this.bikeStyle = bikeStyle;
		this.isToDestroy = isToDestroy;
	}
}

public class Recorder : MonoBehaviour {

	/// <summary>
	/// When false, the components here call Destroy on themselves in Start, and
	/// RegisterRecordedObject does nothing.
	/// </summary>
	public static bool replay;
	public GameObject[] bikes;
	public GameObject[] ghostBikes;

	public bool isRecording;
	public bool isPlayback;
	public bool isStopping;
	public bool isPause;
	public bool isPlaybackEnded;
	public bool isRestart;
	
	private bool willPlaySound;
	private bool withGhosts;

	private int currentFrame;
	private int[] bikeStyles;

	private float startTime;
	private float currLatestTime;

	/// <summary>
	/// Example: when recording at 60 fps, currentFrame rises once more than 0.2 s has passed since
	/// the last tick, which is about every 13 frames, or roughly 4.6 ticks per second.
	/// </summary>
	private float frameLength = 0.2f;
	
	private static Recorder instance;

	private RecordedObject recObj;
	
	/// <summary>
	/// These lists outlive the components that fill them; components add their own keyed lists on
	/// first use, as RecordedParticle does.
	/// </summary>
	private Dictionary<string, List<RecordData>> mainTable;
	private Dictionary<string, List<ParticleRecordData>> particleTable;
	private Dictionary<string, List<AnimatedSoundData>> soundTable;
	
	private List<MotoSoundData> sounds;
	private List<MotoSoundData> sounds2;
	
	private List<RiderSoundData> riderSounds;
	private List<RiderSoundData> riderSounds2;
	
	private List<CrashedSoundData> crashSounds;
	private List<CrashedSoundData> crashSounds2;

	private List<InstanceData> framesData;
	private List<InstanceData> framesData2;

	private int latestFrame;
	private int latestFrame2;

	private GameObject staticBike;
	private GameObject staticBike2;
	private GameObject staticBikeGH;
	private GameObject staticBikeGH2;

	public bool IsRecording{
		get{return isRecording;}
	}
	public bool IsPlayback{
		get{return isPlayback;}
	}
	public int CurrentFrame{
		get{return currentFrame;}
	}
	public bool IsRestart{
		get{return isRestart;}
	}
	public bool IsStopping{
		get{return isStopping;}
	}
	public bool IsPause{
		get{return isPause;}
	}
	public bool WillPlaySound{
		get{return willPlaySound;}
	}
	public float StartTime{
		get{return startTime;}
	}
	/// <summary>
	/// Null until Awake runs; each later Awake overwrites it.
	/// </summary>
	public static Recorder Instance{
		get{return instance;}
	}

	public Dictionary<string, List<RecordData>> MainTable{
		get{return mainTable;}
	}
	public Dictionary <string, List<ParticleRecordData>> ParticleTable{
		get{return particleTable;}
	}
	public Dictionary <string, List<AnimatedSoundData>> SoundTable{
		get{return soundTable;}
	}
	public List <MotoSoundData> Sounds{
		get {return sounds;}
	}
	public List <MotoSoundData> Sounds2{
		get {return sounds2;}
	}
	public List <RiderSoundData> RiderSounds{
		get {return riderSounds;}
	}
	public List <RiderSoundData> RiderSounds2{
		get {return riderSounds2;}
	}
	public List <CrashedSoundData> CrashSounds{
		get {return crashSounds;}
	}
	public List <CrashedSoundData> CrashSounds2{
		get {return crashSounds2;}
	}
	public bool IsPlaybackEnded{
		get {return isPlaybackEnded;}
		set {isPlaybackEnded = value;}
	}
	public void Awake(){
		instance = this;
		mainTable = new Dictionary<string, List<RecordData>>();
		particleTable = new Dictionary <string, List<ParticleRecordData>>();
		soundTable = new Dictionary <string, List<AnimatedSoundData>>();
		
		sounds = new List<MotoSoundData>();
		sounds2 = new List<MotoSoundData>();
		
		riderSounds = new List<RiderSoundData>();
		riderSounds2 = new List<RiderSoundData>();
		
		crashSounds = new List <CrashedSoundData>();
		crashSounds2 = new List <CrashedSoundData>();
	}
	private void Start(){
		if (!replay) {
			Destroy (this);
		}
		framesData = new List<InstanceData> ();
		framesData2 = new List<InstanceData> ();
		// The index-0 entry is a placeholder removal that PlayFrameData never applies, because it
		// reads from latestFrame + 1.
		framesData.Add (new InstanceData (0, 0, Time.time - StartTime, Vector3.zero, Quaternion.identity, true));
		framesData2.Add (new InstanceData (0, 0, Time.time - StartTime, Vector3.zero, Quaternion.identity, true));
		bikeStyles = new int[2];

		latestFrame = 0;
		latestFrame2 = 0;
	}
	
	/// <summary>
	/// Each call adds a new RecordedObject to the transform's object, and recObj keeps only the
	/// last one. The overload below uses 0.9 as the factor.
	/// </summary>
	public void RegisterRecordedObject(Transform trns, float factor, string scriptName, bool deleteParent, bool canRespawn){
		if (replay) {
			recObj = trns.gameObject.AddComponent<RecordedObject> ();
			recObj.StartList (factor, scriptName, deleteParent, canRespawn);
		}
	}
	public void RegisterRecordedObject(Transform trns, string scriptName, bool deleteParent, bool canRespawn){
		if (replay) {
			recObj = trns.gameObject.AddComponent<RecordedObject>();
			recObj.StartList(0.9f, scriptName, deleteParent, canRespawn);
		}
	}
	public void Update(){
		if (replay) {
			// The frame tick comes before the state checks, so it also runs in frames where a
			// later branch returns early.
			if (isRecording && (Time.time - currLatestTime > frameLength)) {
				currLatestTime = Time.time;
				currentFrame++;
			}

			if (IsPlaybackEnded) {
				return;
			}

			// Only StartRecording clears isRestart, so this branch and the matching ones in the
			// components run every Update until then; bike events registered before StartRecording
			// are wiped here.
			if (IsRestart) {
				framesData.Clear ();
				framesData2.Clear ();
				framesData.Add (new InstanceData (0, 0, Time.time - StartTime, Vector3.zero, Quaternion.identity, true));
				framesData2.Add (new InstanceData (0, 0, Time.time - StartTime, Vector3.zero, Quaternion.identity, true));
				latestFrame = 0;
				latestFrame2 = 0;
				isPlayback = false;
				return;
			}
			if (IsPause) {
				return;
			}
			if (IsStopping) {
				latestFrame = 0;
				latestFrame2 = 0;
				isPlayback = false;
				return;
			}
			if (IsPlayback) {
				PlayFrameData (Time.time - StartTime);
				PlayFrameData2 (Time.time - StartTime);
			}
		}
	}
	
	public void StartRecording(){
		if (replay) {
			// Ignored while recording or playing back. Clearing isRestart here ends the per-frame
			// resets.
			if (!isRecording && !isPlayback) {
				isRestart = false;
				isRecording = true;
				startTime = Time.time;
				currLatestTime = startTime;
				currentFrame = 0;
				isPlaybackEnded = false;
			}
		}
	}
	
	public void StopRecording(){
		if (replay) {
			if (isRecording) {
				isRecording = false;
				isPlaybackEnded = false;
			}
		}
	}
	
	/// <summary>
	/// isStopping stays set until StartPlayback or SetRestart, so while it holds, every component
	/// keeps its cursor at 0 on each Update.
	/// </summary>
	public void StopPlayBack(){
		isPlayback = false;
		isPause = false;
		isStopping = true;
		isPlaybackEnded = false;
		// Find returns only one match per name, which is why each name is destroyed twice to reach
		// both bikes' parts; the first ones go at once, since Find still returns an object that
		// Destroy has only queued.
		Destroy(GameObject.Find ("Moto_Static(Clone)"));
		Destroy(GameObject.Find ("Moto_StaticGH(Clone)"));
		DestroyImmediate(GameObject.Find ("S_FrontWheel"));
		DestroyImmediate(GameObject.Find ("S_FrontWheel2"));
		DestroyImmediate(GameObject.Find ("S_Manubrio"));
		DestroyImmediate(GameObject.Find ("S_RearWheel"));
		DestroyImmediate(GameObject.Find ("S_RearWheel2"));
		DestroyImmediate(GameObject.Find ("S_Pinchazo Trasero"));
		DestroyImmediate(GameObject.Find ("S_Pinchazo Delantero"));

		Destroy(GameObject.Find ("Moto_Static(Clone)2"));
		Destroy(GameObject.Find ("Moto_StaticGH(Clone)2"));
		Destroy(GameObject.Find ("S_FrontWheel"));
		Destroy(GameObject.Find ("S_FrontWheel2"));
		Destroy(GameObject.Find ("S_Manubrio"));
		Destroy(GameObject.Find ("S_RearWheel"));
		Destroy(GameObject.Find ("S_RearWheel2"));
		Destroy(GameObject.Find ("S_Pinchazo Trasero"));
		Destroy(GameObject.Find ("S_Pinchazo Delantero"));
	}
	
	public void PausePlayBack(){
		isPause = true;
		// Here currLatestTime holds elapsed playback seconds, not a timestamp. Example: with
		// startTime 10, a pause at Time.time 14 stores 4; resuming at 20 sets startTime to 16, so
		// elapsed time continues from 4.
		currLatestTime = Time.time - startTime;
		isPlaybackEnded = false;
	}
	
	public void StartPlayback(bool willPlaySound){
		isRecording = false;
		isStopping = false;
		this.willPlaySound = willPlaySound;
		if (willPlaySound) {
			Camera.main.GetComponent<AudioSource> ().Play ();
		} else {
			Camera.main.GetComponent<AudioSource> ().Stop ();
		}
		// Without a pause, the clock restarts at 0 and playback starts again from the first
		// recorded stamp.
		if (!isPause) {
			startTime = Time.time;
		} else {
			startTime = Time.time - currLatestTime;
		}
		isPause = false;
		isPlayback = true;
		currLatestTime = startTime;
		isPlaybackEnded = false;
	}

	/// <summary>
	/// Clears the lists the recorder owns; the ParticleTable lists are cleared by RecordedParticle
	/// itself while IsRestart stays set.
	/// </summary>
	public void SetRestart(){
		isPause = false;
		isStopping = false;
		isRecording = false;
		isPlayback = false;
		isPlaybackEnded = false;
		isRestart = true;
		currentFrame = 0;
		mainTable.Clear ();
		riderSounds.Clear ();
		riderSounds2.Clear ();
		sounds.Clear ();
		sounds2.Clear ();
		crashSounds.Clear ();
		crashSounds2.Clear ();
	}

	/// <summary>
	/// Both registration methods overwrite the shared withGhosts flag, so the last call decides
	/// ghosts for both bikes. The style goes to the slot that replay sends to the new bike.
	/// </summary>
	public void RegisterBike(int bike, int bikeStyle, Vector3 pos, Quaternion rot, bool withGhost){
		framesData.Add (new InstanceData (bike, bikeStyle, Time.time - StartTime, pos, rot, false));
		bikeStyles [0] = bikeStyle;
		withGhosts = withGhost;
	}
	public void KillBike(){
		framesData.Add (new InstanceData (0, 0, Time.time - StartTime, Vector3.zero, Quaternion.identity, true));
	}
	public void RegisterBike2(int bike, int bikeStyle, Vector3 pos, Quaternion rot, bool withGhost){
		framesData2.Add (new InstanceData (bike, bikeStyle, Time.time - StartTime, pos, rot, false));
		bikeStyles [1] = bikeStyle;
		withGhosts = withGhost;
	}
	public void KillBike2(){
		framesData2.Add (new InstanceData (0, 0, Time.time - StartTime, Vector3.zero, Quaternion.identity, true));
	}
	/// <summary>
	/// Uses the same look-ahead cursor as the components, applying at most one event per call. A
	/// removal destroys the bike and ghost made by the last spawn; a spawn instantiates bikes[bike]
	/// at the recorded pose and sends ChangeStyle with bikeStyles[0] to its child named TRIAL.
	/// </summary>
	public void PlayFrameData(float timefr){
		if(framesData.Count > latestFrame + 1  && timefr >= framesData[latestFrame +1].timefr){
			latestFrame = latestFrame + 1;
			if(framesData[latestFrame].isToDestroy){
				Destroy (staticBike);
				Destroy (staticBikeGH);
				DestroyImmediate(GameObject.Find ("S_FrontWheel"));
				DestroyImmediate(GameObject.Find ("S_FrontWheel2"));
				DestroyImmediate(GameObject.Find ("S_Manubrio"));
				DestroyImmediate(GameObject.Find ("S_RearWheel"));
				DestroyImmediate(GameObject.Find ("S_RearWheel2"));
				DestroyImmediate(GameObject.Find ("S_Pinchazo Trasero"));
				DestroyImmediate(GameObject.Find ("S_Pinchazo Delantero"));
				// With ghosts, each name is destroyed once more, reaching a second object left
				// after the immediate pass.
				if(withGhosts){
					Destroy(GameObject.Find ("S_FrontWheel"));
					Destroy(GameObject.Find ("S_FrontWheel2"));
					Destroy(GameObject.Find ("S_Manubrio"));
					Destroy(GameObject.Find ("S_RearWheel"));
					Destroy(GameObject.Find ("S_RearWheel2"));
					Destroy(GameObject.Find ("S_Pinchazo Trasero"));
					Destroy(GameObject.Find ("S_Pinchazo Delantero"));
				}
			}
			else{
				staticBike = (GameObject)Instantiate(bikes[framesData[latestFrame].bike], framesData[latestFrame].pos, framesData[latestFrame].rot);
				staticBike.transform.Find("TRIAL").gameObject.SendMessage("ChangeStyle", bikeStyles[0]);
				if(withGhosts){
					// With ghosts, the bike and all its children go on layer 15, and a ghost copy
					// is made at the same pose.
					SetLayerRecursively(staticBike, 15);
					staticBikeGH = (GameObject)Instantiate(ghostBikes[framesData[latestFrame].bike], framesData[latestFrame].pos, framesData[latestFrame].rot);
					staticBikeGH.transform.Find("TRIAL").gameObject.SendMessage("ChangeStyle", bikeStyles[0]);
				}
			}
		}
	}
	public void PlayFrameData2(float timefr){
		if(framesData2.Count > latestFrame2 + 1  && timefr >= framesData2[latestFrame2 +1].timefr){
			latestFrame2 = latestFrame2 + 1;
			if(framesData2[latestFrame2].isToDestroy){
				Destroy (staticBike2);
				Destroy (staticBikeGH2);
				DestroyImmediate(GameObject.Find ("S_FrontWheel"));
				DestroyImmediate(GameObject.Find ("S_FrontWheel2"));
				DestroyImmediate(GameObject.Find ("S_Manubrio"));
				DestroyImmediate(GameObject.Find ("S_RearWheel"));
				DestroyImmediate(GameObject.Find ("S_RearWheel2"));
				DestroyImmediate(GameObject.Find ("S_Pinchazo Trasero"));
				DestroyImmediate(GameObject.Find ("S_Pinchazo Delantero"));
				if(withGhosts){
					Destroy(GameObject.Find ("S_FrontWheel"));
					Destroy(GameObject.Find ("S_FrontWheel2"));
					Destroy(GameObject.Find ("S_Manubrio"));
					Destroy(GameObject.Find ("S_RearWheel"));
					Destroy(GameObject.Find ("S_RearWheel2"));
					Destroy(GameObject.Find ("S_Pinchazo Trasero"));
					Destroy(GameObject.Find ("S_Pinchazo Delantero"));
				}
			}
			else{
				staticBike2 = (GameObject)Instantiate(bikes[framesData2[latestFrame2].bike], framesData2[latestFrame2].pos, framesData2[latestFrame2].rot);
				staticBike2.transform.Find("TRIAL").gameObject.SendMessage("ChangeStyle", bikeStyles[1]);
				// Bike 2's clones get "2" appended to their names, which StopPlayBack's "(Clone)2"
				// lookups match.
				staticBike2.name+="2";
				if(withGhosts){
					SetLayerRecursively(staticBike2, 20);
					staticBikeGH2 = (GameObject)Instantiate(ghostBikes[framesData2[latestFrame2].bike], framesData2[latestFrame2].pos, framesData2[latestFrame2].rot);
					staticBikeGH2.transform.Find("TRIAL").gameObject.SendMessage("ChangeStyle", bikeStyles[1]);
					staticBikeGH2.name+="2";
				}
			}
		}
	}
	
	/// <summary>
	/// Depth-first: the object takes the layer before each child subtree does.
	/// </summary>
	public void SetLayerRecursively(GameObject obj, int newLayer)
	{
		obj.layer = newLayer;
		
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}
}
