/*
 * Loads the selected track and builds the playable level from it, then handles restarts for one or
 * two players. Start resets the shared GUISettingss flags, applies the light options, looks up the
 * track's list index and starts LoadTrack. LoadTrack picks a source by trackType and, on success,
 * calls RecreateScene; on failure it loads the "Settings" scene. RecreateScene places the
 * obstacles, starts SetPoints to position the start and end and start the spawners, and merges the
 * static meshes. Update starts recording once the camera is ready and sends restart input to
 * RestartLevel, which gives even-indexed spawners to player 1 and odd-indexed ones to player 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

[System.Serializable]
public class LevelControl : MonoBehaviour {

	public GUIStyle loadingStyle;
	public Transform startingPoint;
	public Transform endPoint;
	public Spawner[] spawners;
	public Transform staticObjCollector;
	public Transform staticPosts;
	public Transform dynamicObjCollector;
	public GameObject mainLight;
	public GameObject mainCamera;
	public TextAsset[] trialTracks;

	private TerrainControl terrControl;
	/// <summary>
	/// Prefab templates taken from the active terrain, indexed by the number inside each obstacle's
	/// name.
	/// </summary>
	private GameObject[] objectsIntances;
	private bool isReadyToPlay;
	/// <summary>
	/// The loaded track, kept after loading so its best time can be read and saved.
	/// </summary>
	private Track track;

	/// <summary>
	/// Set from outside and consumed by Update: in single player it restarts player 1, in
	/// multiplayer player 2, and it is then cleared.
	/// </summary>
	public static bool restart;
	// One restart lock per player, cleared 12 seconds after its restart.
	public static bool[] restarting = new bool[2];
	public GameObject globalVolume;

	// Use this for initialization
	public virtual void  Start (){
		restart = false;
		// Static fields outlive the scene, and the coroutines that would clear old locks stop when
		// the previous object is destroyed, so the locks are recreated here.
		restarting = new bool[2];

		if(EditHelper.selectedObjects!=null){
			EditHelper.selectedObjects.Clear();
		}
		GUISettingss.isOnReplay = false;
		GUISettingss.isEndReached = false;
		GUISettingss.isLineEdit = true;
		GUISettingss.retrace = false;
		GUISettingss.lineEnded = false;
		GUISettingss.isObjectInstanced = false;
		
		GUISettingss.isSaving = false;
		GUISettingss.isLoading = false;
		GUISettingss.isLoadingFiles = false;
		GUISettingss.isTerrainLoaded = false;
		GUISettingss.isGhostByke = false;
		GUISettingss.currentTotalWeight = 0;
		GUISettingss.isPlayStarted = false;
		GUISettingss.isCameraReady = false;

		GUISettingss.isPlayStarted2 = false;
		GUISettingss.isCameraReady2 = false;

		GUISettingss.isPilotCrashed = false;
		GUISettingss.isPilot2Crashed = false;

		GUISettingss.checkpoints = new List<object>();
		GUISettingss.checkpoints2 = new List<object>();


		// Faster render turns off shadows and the global volume.
		if(GUISettingss.fasterRender){
			mainLight.GetComponent<Light>().shadows = LightShadows.None;
			globalVolume.active = false;

		}

		// Night mode applies only in the "Game" scene and switches the main light off entirely.
		if(Application.loadedLevelName=="Game" && GUISettingss.nightMode){
				mainLight.GetComponent<Light>().shadows = LightShadows.None;
				mainLight.GetComponent<Light>().intensity = 0.10f;
				mainLight.GetComponent<Light>().enabled = false;
		}


		// Must run before LoadTrack, because LoadTrack reads listIndex to choose an embedded trial
		// track.
		GetIndexFromName();

			
		
		terrControl = (TerrainControl) GameObject.Find("Terrains").GetComponent(typeof(TerrainControl));

		StartCoroutine(LoadTrack());
	}
	
	// Update is called once per frame
	public virtual void Update (){

		// Once the end is reached, neither recording nor restart input is handled.
		if(GUISettingss.isEndReached){
			return;
		}

		if(GUISettingss.isCameraReady){
			// Recording starts once, on the first frame the camera is ready while the recorder is
			// idle.
			if(!Recorder.Instance.IsRecording){
				Recorder.Instance.StartRecording();
			}
		}

		// && binds tighter than ||, so the shared restart flag counts only when not in
		// multiplayer; the pause check then gates every source.
		if(Input.GetButtonDown("Restart") || restart && !GUISettingss.multiplayer || InputManager.GetButtonDown("X1",1)){
			if(!GUINavegation.paused){
				RestartLevel(1);
				restart = false;
			}
		}

		if(Input.GetButtonDown("Restart 2") || restart && GUISettingss.multiplayer || InputManager.GetButtonDown("X1",2)){
			if(!GUINavegation.paused){
				RestartLevel(2);
				restart = false;
			}
		}

		
	
	}

	/// <summary>
	/// Releases a player's restart lock 12 seconds after it was taken; player is 1-based.
	/// </summary>
	public virtual IEnumerator RestartingControl(int player){
		yield return new WaitForSeconds(12f);
		restarting[player-1] = false;
	}

	/// <summary>
	/// Respawns one player's bikes unless that player restarted in the last 12 seconds. Spawners
	/// alternate between players by index: with 4 spawners, player 1 uses 0 and 2 and player 2 uses
	/// 1 and 3.
	/// </summary>
	public virtual void RestartLevel(int player){
		if (restarting[player-1]) return;
		Debug.Log("RestartLevel");
		restarting[player-1] = true;
		StartCoroutine(RestartingControl(player));

		int i = 0;
		if(player == 1){

			GUISettingss.isPilotCrashed = false;

					for (i = 0; i < spawners.Length; i++)
					{
						if (i % 2 == 0)
						{
						StartCoroutine(spawners[i].InstanceBike());
					}

					}
				return;
		}

		GUISettingss.isPilot2Crashed = false;
					for (i = 0; i < spawners.Length; i++)
					{
						if (i % 2 == 1)
						{
						StartCoroutine(spawners[i].InstanceBike());
					}

					}

				return;

	}

	/// <summary>
	/// Resets replay state and checkpoints, then respawns both players. The checkpoint sits 100
	/// units behind the start on x and 2 above it, at z 0: a start at (500, 10) gives (400, 12, 0).
	/// A player still inside the 12-second lock is not respawned.
	/// </summary>
	public virtual IEnumerator RestartLevel(){
		
		Recorder.Instance.SetRestart();
		GUISettingss.isOnReplay = false;

		GUISettingss.checkpoints2 = new List<object>();
		GUISettingss.checkpoints = new List<object>();

		GUISettingss.checkpoint = new Vector3(startingPoint.position.x-100, startingPoint.position.y+2.0f,0);
		GUISettingss.checkpointR = Quaternion.identity;

		if(GUISettingss.gameMode == 2){
				GUISettingss.checkpoint2 = new Vector3(startingPoint.position.x-100, startingPoint.position.y+2.0f,0);
				GUISettingss.checkpointR2 = Quaternion.identity;
		}

		RestartLevel(1);

		// Spreads the two players' respawns over separate frames.
		yield return null;

		RestartLevel(2);


		// Two-player mode holds play until both cameras are ready; mode 1 holds it for one second.
		// Other modes leave canPlay as it was.
		if(GUISettingss.gameMode == 2){
			GUISettingss.canPlay = false;
			while(!GUISettingss.isCameraReady || !GUISettingss.isCameraReady2){
				yield return null;
			}

			GUISettingss.canPlay = true;
		}else if(GUISettingss.gameMode == 1){
			GUISettingss.canPlay = false;
			yield return new WaitForSeconds(1f);
			GUISettingss.canPlay = true;
		}

		GUISettingss.isEndReached = false;

	}

	/// <summary>
	/// Walks the hierarchy depth-first, giving the object and every descendant the same layer.
	/// </summary>
	public virtual void SetLayerRecursively(GameObject obj, int newLayer){
        obj.layer = newLayer;      
        foreach(Transform child in obj.transform){
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

	/// <summary>
	/// Removes the static bike and its parts, waits a second, then searches the same part names
	/// again. The first set is gone by then, so the second search finds a second bike's parts.
	/// </summary>
	public virtual IEnumerator PrepareForReplay(){
		if(GameObject.Find("Moto_Static(Clone)")!=null){
			Destroy(GameObject.Find("Moto_Static(Clone)"));
			Destroy(GameObject.Find("S_FrontWheel"));
			Destroy(GameObject.Find("S_Manubrio"));
			Destroy(GameObject.Find("S_RearWheel"));
			Destroy(GameObject.Find("S_Pinchazo Trasero"));
			Destroy(GameObject.Find("S_Pinchazo Delantero"));
		}

		

		yield return new WaitForSeconds(1);

		Destroy(GameObject.Find("Moto_Static(Clone)2"));
		Destroy(GameObject.Find("S_FrontWheel"));
		Destroy(GameObject.Find("S_Manubrio"));
		Destroy(GameObject.Find("S_RearWheel"));
		Destroy(GameObject.Find("S_Pinchazo Trasero"));
		Destroy(GameObject.Find("S_Pinchazo Delantero"));
	}

	/// <summary>
	/// Builds the level from the loaded track. SetPoints runs synchronously up to its first yield,
	/// so it places the start and end points and begins the first spawner before the terrain and
	/// obstacles exist.
	/// </summary>
	public virtual void RecreateScene(){
		Stack<object> objectsInTheScene = new Stack<object>();
		Quaternion newRot = Quaternion.identity;
		GUISettingss.currentTrackPoints = track.trackLine;
		StartCoroutine(SetPoints());
		terrControl.ActivateTerrain(track.terrainIndex);
		objectsIntances = terrControl.GetTerrainObjects();

		foreach(TrackObstacle trobs in track.GetObstaclesArray()){
			// Takes the text before "*" and splits it on "-"; the second field is the template
			// index. For "Ramp-3*x": "Ramp-3", then ["Ramp","3"], so index 3.
			string[] onlyTheObsName = trobs.name.Split("*"[0])[0].Split("-"[0]);
			// An index beyond the templates marks the track as a newer version and stops placing;
			// obstacles placed so far stay in the scene.
			if(objectsIntances.Length<=int.Parse(onlyTheObsName[1])){
				GUISettingss.isTrackOfNewVersion = true;
				break;
			}
			newRot.eulerAngles = new Vector3(trobs.rotation[0],trobs.rotation[1],trobs.rotation[2]);
			// Each obstacle gets a random z offset of up to half a unit either way.
			GameObject initInstance = Instantiate(objectsIntances[int.Parse(onlyTheObsName[1])],new Vector3(trobs.position[0],trobs.position[1],trobs.position[2]+Random.Range(-0.5f,0.5f)),newRot);
			objectsInTheScene.Push(initInstance);
			initInstance.name = trobs.name;
			
		
			initInstance.GetComponent<TrackElementControl>().isCreated = false;
			initInstance.GetComponent<TrackElementControl>().distancefromFinish = trobs.distancefromFinish;

			// The "CubeSelect" child is removed from gameplay copies.
			if (initInstance.transform.Find("CubeSelect"))
			{
				Destroy(initInstance.transform.Find("CubeSelect").gameObject);
			}

			// Dynamic obstacles stay separate; static ones change behaviour and go under
			// staticObjCollector, where MergeMeshes combines them.
			if(trobs.isDynamic){
				initInstance.transform.parent = dynamicObjCollector;
			}
			else{
				initInstance.GetComponent<TrackElementControl> ().ChangeBehavior ();
				initInstance.transform.parent = staticObjCollector;
			}
		}

		GUISettingss.isLoading = false;
		GUISettingss.isTerrainLoaded = true;
		isReadyToPlay = true;
		GUISettingss.blockSize = 160f;
		// Runs only after every static obstacle has been parented, because it gathers the
		// collector's mesh filters.
		MergeMeshes();

		// Turning each placed obstacle off and on again runs its disable and enable handlers once
		// more after merging.
		foreach(GameObject gofromStack in objectsInTheScene){
			gofromStack.active = false;
			gofromStack.active = true;
		}
	}

	/// <summary>
	/// Chooses where the track comes from by trackType. Original tracks below list index 10 (when
	/// not ps3) use the embedded trial data. Online and PS3 tracks try a local copy first and
	/// otherwise download and parse the data. Any other type loads as custom. Every failure loads
	/// the "Settings" scene.
	/// </summary>
	public virtual IEnumerator LoadTrack(){
		GUISettingss.isTrackOfNewVersion = false;
		// Spaces become underscores, so "My Track" is looked up as "My_Track".
		string trackname = GUISettingss.trackName.Replace(" ","_");
		track = new Track(trackname,GUISettingss.trackType);
		if(GUISettingss.trackType == 0){
			bool isTrial = false;
			if(GUISettingss.listIndex < 10 && !GUISettingss.ps3){
				track = new Track(trackname,trialTracks[GUISettingss.listIndex].bytes);
				track.trackType = GUISettingss.trackType;
				isTrial = track.LoadOnlineTrack();
			}else{
				isTrial = track.LoadTrack();
			}
			if(isTrial){
				track.trackName = trackname;
				RecreateScene();
			}else{
				Application.LoadLevel("Settings");
			}
		}else if(GUISettingss.trackType == 1){
			if(track.LoadOfflineTrack()){
				RecreateScene();
			}else{
				StartCoroutine(TrackDownloader.GetInstance().DownloadTrack(trackname));
				// Polls once per frame until the download reports either loaded or an error.
				while(!TrackDownloader.GetInstance().isTrackLoaded){
					if(TrackDownloader.GetInstance().errorLoading){
						break;
					}
					yield return null;
				}
				if(!TrackDownloader.GetInstance().errorLoading){
					track = new Track(trackname,TrackDownloader.GetInstance().trackData);
					if(track.LoadOnlineTrack()){
						trackname = trackname.Replace("_"," ");
						RecreateScene();
					}else{
						Application.LoadLevel("Settings");
					}
				}else{
					Application.LoadLevel("Settings");
				}
			}
		}
		else if (GUISettingss.trackType == 3)
		{
			if(track.LoadPS3Track()){
				RecreateScene();
			}else{
				StartCoroutine(TrackDownloader.GetInstance().DownloadPS3Track(trackname));
				while(!TrackDownloader.GetInstance().isTrackLoaded){
					if(TrackDownloader.GetInstance().errorLoadingPS3){
						break;
					}
					yield return null;
				}
				if(!TrackDownloader.GetInstance().errorLoadingPS3){
					track = new Track(trackname,TrackDownloader.GetInstance().trackData, true);
					if(track.LoadOnlineTrack()){
						trackname = trackname.Replace("_"," ");
						RecreateScene();
					}else{
						Application.LoadLevel("Settings");
					}
				}else{
					Application.LoadLevel("Settings");
				}
			}
		}
		else{
			if(track.LoadCustomTrack()){
				RecreateScene();
			}else{
				Application.LoadLevel("Settings");
			}
		}
	}
	
	/// <summary>
	/// Clears the scene for a new load: destroys the tagged track objects, birds, trees and
	/// start/end markers, removes the skybox, resets the shared flags and destroys any bike and
	/// rider objects.
	/// </summary>
	public virtual void Reset(){
		Camera.main.transform.position = new Vector3(0,0,GUISettingss.maxCamPosZ);
		
		GameObject[] objects = GameObject.FindGameObjectsWithTag("TrackObject");
		foreach(GameObject obj in objects){
			Destroy(obj);
		}

		GameObject[] birds = GameObject.FindGameObjectsWithTag("Bird");
		foreach(GameObject obj in birds){
			Destroy(obj);
		}

		GameObject[] trees = GameObject.FindGameObjectsWithTag("Tree");
		foreach(GameObject obj in trees){
			Destroy(obj);
		}
		RenderSettings.skybox = null;

		GameObject[] startendpoints = GameObject.FindGameObjectsWithTag("StartEnd");
		foreach(GameObject obj in startendpoints){
			Destroy(obj);
		}

		terrControl.ActivateTerrain(1000);
		GUISettingss.currentTotalWeight = 0;
		GUISettingss.isLineEdit = true;
		GUISettingss.lineEnded = false;
		GUISettingss.isObjectInstanced = false;
		
		GUISettingss.isSaving = false;
		GUISettingss.isLoading = false;
		GUISettingss.isLoadingFiles = false;
		GUISettingss.isTerrainLoaded = false;
		GUISettingss.isGhostByke = false;
		GUISettingss.currentTotalWeight = 0;
		GUISettingss.isPlayStarted = false;
		GUISettingss.isCameraReady = false;

		GUISettingss.isPilotCrashed = false;
		GUISettingss.isPilot2Crashed = false;


		GUISettingss.isTakingImage = false;

		GUISettingss.isEndReached = false;

		GUISettingss.isCameraReady2 = false;

		if(GameObject.Find("Moto(Clone)")!=null){
			Debug.Log("BORRAR MOTO &&&&&&&&&&&&&&&&&&&");
			Destroy(GameObject.Find("Moto(Clone)"));
		}

		if(GameObject.Find("Moto_Static(Clone)")!=null){
			Destroy(GameObject.Find("Moto_Static(Clone)"));
			Destroy(GameObject.Find("S_FrontWheel"));
			Destroy(GameObject.Find("S_Manubrio"));
			Destroy(GameObject.Find("S_RearWheel"));
			Destroy(GameObject.Find("S_Pinchazo Trasero"));
			Destroy(GameObject.Find("S_Pinchazo Delantero"));
		}

		if(GameObject.Find("Rider")!=null){
			Destroy(GameObject.Find("Rider"));
		}
		if(GameObject.Find("Rider2")!=null){
			Destroy(GameObject.Find("Rider2"));
		}

	}

	

	/// <summary>
	/// Places the start at the first track point and the end at the last, so an empty point array
	/// throws here. Physics layer settings are global and persist across scenes, so single-player
	/// mode switches the four layer pairs back on. Spawners begin 0.15 s apart, so 4 spawners take
	/// about 0.6 s, and play starts 0.2 s after the camera is reset.
	/// </summary>
	public virtual IEnumerator SetPoints(){
		GUISettingss.canPlay = true;
		startingPoint.position = GUISettingss.currentTrackPoints[0];
		GUISettingss.checkpoint = new Vector3(startingPoint.position.x-100, startingPoint.position.y+2.0f, 0);
		GUISettingss.checkpointR = Quaternion.identity;
		if(GUISettingss.gameMode == 2){
				GUISettingss.checkpoint2 = new Vector3(startingPoint.position.x-100, startingPoint.position.y+2.0f, 0);
				GUISettingss.checkpointR2 = Quaternion.identity;
		}
		endPoint.position = GUISettingss.currentTrackPoints[GUISettingss.currentTrackPoints.Length-1];

		if(GUISettingss.gameMode == 2){

			Physics.IgnoreLayerCollision(9,18,true);
			Physics.IgnoreLayerCollision(9,19,true);
			Physics.IgnoreLayerCollision(14,18,true);
			Physics.IgnoreLayerCollision(14,19,true);
		}else{
			Physics.IgnoreLayerCollision(9,18,false);
			Physics.IgnoreLayerCollision(9,19,false);
			Physics.IgnoreLayerCollision(14,18,false);
			Physics.IgnoreLayerCollision(14,19,false);
		}

		for (int i = 0; i < spawners.Length; i++)
        {
			spawners[i].Begin();
			yield return new WaitForSeconds(0.15f);
		}

		mainCamera.transform.position = new Vector3(0,0,GUISettingss.maxCamPosZ);

		yield return new WaitForSeconds(0.2f);
		GUISettingss.isPlayStarted = true;
		if(GUISettingss.multiplayer){
			GUISettingss.isPlayStarted2 = true;
		}
	}

	/// <summary>
	/// Merges the static obstacles into four road meshes and four post meshes. Filters are split
	/// into groups of (count / 4) + 1: with 10 filters the groups are [0,3), [3,6), [6,9) and
	/// [9,10). Mines, explosives, buses, cars, rocks and tires, their columns and anchors, and
	/// "Column1" keep their own renderers. "Column" meshes go into the posts and all the rest
	/// except "CubeSelect" into the road.
	/// </summary>
	public virtual void MergeMeshes(){

		// Filters are gathered before the Part containers are created, so the containers are never
		// merged into themselves.
		Component[] filters = staticObjCollector.gameObject.GetComponentsInChildren( typeof(MeshFilter) );
		// With nothing to merge, only unused assets are released.
		if (filters == null || filters.Length == 0) {
			Resources.UnloadUnusedAssets();	
			return;
		}

		int totalMeshes = (filters.Length/4)+1;

		int pivot = 0;
		int adder = totalMeshes; 

		int i = 0;
		GameObject MergeMeshContainer = null;
		GameObject PostMergeContainer = null;


		Stack<CombineInstance> newQuads = new Stack<CombineInstance>();
		Stack<CombineInstance> postQuads = new Stack<CombineInstance>();

		List<object> objectsToRemove = new List<object>();
		CombineInstance combineInstance = new CombineInstance();

		Material roadMaterial = ( (TerrainControl) GameObject.Find("Terrains").GetComponent(typeof(TerrainControl))).GetMaterial();
		// Works on a copy so the road material keeps its own tiling while the posts tile 220 times
		// on y.
		Material postMaterial = new Material(roadMaterial);




		postMaterial.mainTextureScale = new Vector2(1,220);
		postMaterial.SetTextureScale("_BumpMap",new Vector2(1,220));

		CombineInstance[] combine = null;

		CombineInstance[] combine2 = null;

		for(int groupId = 0; groupId<4; groupId++){
			MergeMeshContainer = new GameObject("Part_"+groupId);
			MergeMeshContainer.transform.parent = staticObjCollector;
			MergeMeshContainer.transform.localPosition = Vector3.zero;
			MergeMeshContainer.AddComponent (typeof(MeshFilter));
			MergeMeshContainer.AddComponent (typeof(MeshRenderer));

			MergeMeshContainer.GetComponent<Renderer>().sharedMaterial = roadMaterial;

			PostMergeContainer = new GameObject("Part_"+groupId);
			PostMergeContainer.transform.parent = staticPosts;
			PostMergeContainer.transform.localPosition = Vector3.zero;
			PostMergeContainer.AddComponent (typeof(MeshFilter));
			PostMergeContainer.AddComponent (typeof(MeshRenderer));
			PostMergeContainer.GetComponent<Renderer>().sharedMaterial = postMaterial;
			

			for(i=pivot; i<adder; i++){
				if(filters[i].name=="Obstacle" && (filters[i].transform.parent.name.Contains("Mine") || filters[i].transform.parent.name.Contains("Explosive") || filters[i].transform.parent.name.IndexOf("Bus")!=-1 || filters[i].transform.parent.name.IndexOf("Car")!=-1 || filters[i].transform.parent.name.IndexOf("Rock")!=-1 ||filters[i].transform.parent.name.IndexOf("Tire")!=-1)){
				}else if(filters[i].name=="Column1"){
				}else if(filters[i].name=="Column" && (filters[i].transform.parent.parent.parent.name.Contains("Mine") || filters[i].transform.parent.parent.parent.name.Contains("Explosive"))){
				}else if(filters[i].name=="Anchor" && (filters[i].transform.parent.name.Contains("Mine") || filters[i].transform.parent.name.Contains("Explosive"))){
				}else{
					combineInstance = new CombineInstance();
					combineInstance.mesh = (filters[i] as MeshFilter).sharedMesh;
					combineInstance.transform = filters[i].transform.localToWorldMatrix;
					if(filters[i].name=="Column"){
						postQuads.Push(combineInstance);
						Destroy(filters[i].GetComponent<Renderer>());
						objectsToRemove.Add(filters[i]);
					}else if(filters[i].name!="CubeSelect"){
						newQuads.Push(combineInstance);
						Destroy(filters[i].GetComponent<Renderer>());
						objectsToRemove.Add(filters[i]);

					}
				}
			}
			combine = newQuads.ToArray();
			((MeshFilter) MergeMeshContainer.GetComponent(typeof(MeshFilter))).mesh = new Mesh();
			((MeshFilter) MergeMeshContainer.GetComponent(typeof(MeshFilter))).mesh.CombineMeshes( combine );

			combine2 = postQuads.ToArray();
			((MeshFilter) PostMergeContainer.GetComponent(typeof(MeshFilter))).mesh = new Mesh();
			((MeshFilter) PostMergeContainer.GetComponent(typeof(MeshFilter))).mesh.CombineMeshes( combine2 );

			pivot = adder;
			adder = adder+totalMeshes;
			// The last group is clamped to the filter count; with few filters it can end up empty.
			if(adder>filters.Length)
					adder = filters.Length;

			postQuads.Clear();
			newQuads.Clear();
		}

		// The merged posts end up under the static collector.
		staticPosts.parent = staticObjCollector;

		postQuads.Clear();
		postQuads = null;

		newQuads.Clear();
		newQuads = null;

		filters = null;
		combine2 = null;
		combine = null;

		// Source filters are destroyed only after every group has been combined, because their
		// meshes and matrices are read during combining.
		for(i = 0; i<objectsToRemove.Count; i++){
			Destroy((objectsToRemove[i] as MeshFilter));
		}
		objectsToRemove.Clear();
		objectsToRemove = null;

		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// The comparison is strict, so a time equal to the best does not count as beaten.
	/// </summary>
	public virtual bool IsTimeBeaten(float trackTime){
		return trackTime < track.bestTime;
	}

	public virtual float GetBestTime(){
		return track.bestTime;
	}

	/// <summary>
	/// Stores the new best time and saves it with the save method that matches the track type.
	/// </summary>
	public virtual void UpdateTime(float trackTime){
		track.bestTime = trackTime;
		if(GUISettingss.trackType == Track.ORIGINAL_TYPE){
			track.SaveTrack();
		}else if(GUISettingss.trackType == Track.ONLINE_TYPE){
			track.SaveOnlineTrack();
		}else if(GUISettingss.trackType == Track.PS3_TYPE){
			track.SavePS3Track();
		}else{
			track.SaveCustomTrack();
		}
	}

	/// <summary>
	/// Finds the track name in the list for the current type and stores its index. If the name is
	/// not found the index stays 0, so an original track would then load trial track 0.
	/// </summary>
	public virtual void GetIndexFromName(){
		string[] names = null;
		if(GUISettingss.trackType == Track.ORIGINAL_TYPE){
			names = GUISettingss.trackList;
		}else if(GUISettingss.trackType == Track.ONLINE_TYPE){
			names = GUISettingss.onlineTrackList;
		}else if(GUISettingss.trackType == Track.PS3_TYPE){
			names = GUISettingss.ps3TrackList;
		}else{
			names = GUISettingss.customTrackList;
		}
		GUISettingss.listIndex = 0;
		for(int i = 0; i < names.Length; i++){
			if(names[i].Equals(GUISettingss.trackName)){
				GUISettingss.listIndex = i;
				break;
			}
		}
	}
}
