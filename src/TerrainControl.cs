/*
 * Switches the scene between four terrain types and rebuilds what goes with the chosen one: sky
 * and ground through SkyGroundControl, the terrain component, night light posts, start and end
 * goals, and bird flocks. ActivateTerrain first turns off all four terrain components and the sky,
 * then turns on only the selected one. It stores the selected index in currentIndex, which
 * ReloadTerrain and the material and sound getters read later. The static terrainCreated flag
 * reports whether the last activation built anything, and WoodTrack fills the static trace list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TerrainControl : MonoBehaviour {
	public GameObject starterPoint;
	public GameObject enderPoint;

	/// <summary>
	/// Order matters: slots 0 to 3 are cast to MountainChain, DesertDunes, MountainPath and
	/// WoodTrack, and ActivateTerrain touches all four, so at least four entries are needed.
	/// </summary>
	public GameObject[] terrains;
	
	public Transform lightPost;
	public float postHeight;
	public int numOfPosts;
	
	public AudioClip[] obstacleSounds;
	
	public Texture2D[] imagesTerrain;
	public GameObject[] obstaclesTerrain;
	public Material[] obstaclesMaterials;
	public Material[] postMaterials;
	
	public GameObject[] birds;
	public GameObject[] winds;
	
	public SkyGroundControl skyGroundCtrl;
	
	
	
	private int currentIndex;
	private string startPointName = "StartGoal";
	private string endPointName = "EndGoal";
	private GameObject theWind;
	/// <summary>
	/// Rebuilt on each WoodTrack collider build, one midpoint per collider segment.
	/// </summary>
	public static List<Vector3> trace;
	/// <summary>
	/// False from Start until ActivateTerrain runs with an in-range index; an out-of-range index
	/// sets it back to false.
	/// </summary>
	public static bool terrainCreated;

	
	public virtual void  Start (){
		terrainCreated = false;
	}
	
	
	/// <summary>
	/// Hides the wind object while the recorder is paused, stopping or past the end of playback,
	/// and shows it again otherwise; does nothing while theWind is unset.
	/// </summary>
	public virtual void  Update (){
		if (theWind){
			if (Recorder.Instance.IsPause || Recorder.Instance.IsPlaybackEnded || Recorder.Instance.isStopping){
				if (theWind.active){
					theWind.active = false;
				}
			}
			else if (!theWind.active){
				theWind.active = true;
			}
		}
	}
	
	
	
	
	/// <summary>
	/// When GUISettingss.firstTime is set in the Game scene, the stored selection replaces the
	/// argument; the flag is cleared at the end, so this override applies once.
	/// </summary>
	public virtual void  ActivateTerrain ( int index  ){
		if (Application.loadedLevelName == "Game"){
			if (GUISettingss.firstTime){
				index = GUISettingss.selectedTerrain;
			}
		}
		currentIndex = index;
		((MountainChain)terrains[0].GetComponent(typeof(MountainChain))).DeactivateTerrain();
		((DesertDunes)terrains[1].GetComponent(typeof(DesertDunes))).DeactivateTerrain();
		((MountainPath)terrains[2].GetComponent(typeof(MountainPath))).DeactivateTerrain();
		((WoodTrack)terrains[3].GetComponent(typeof(WoodTrack))).DeactivateTerrain();
		skyGroundCtrl.DectivateSkyGround();
		// An index past the end of terrains leaves all four terrains and the sky switched off.
		if (index < terrains.Length) {
			skyGroundCtrl.ActivateSkyGround(index);
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Tree")){
				Destroy (obj);
			}
			// Index 3 and any larger in-range index fall through to WoodTrack.
			if (index == 0){
				((MountainChain)terrains[index].GetComponent(typeof(MountainChain))).ActivateTerrain();
			}
			else if (index == 1){
				((DesertDunes)terrains[index].GetComponent(typeof(DesertDunes))).ActivateTerrain();
			}
			else if (index == 2){
				((MountainPath)terrains[index].GetComponent(typeof(MountainPath))).ActivateTerrain();
			}
			else{
				((WoodTrack)terrains[index].GetComponent(typeof(WoodTrack))).ActivateTerrain();
			}
			if (Application.loadedLevelName == "Game"){
				if (GUISettingss.nightMode && Application.platform != RuntimePlatform.IPhonePlayer){
					Transform newPost = null;
					// Posts are spread evenly in x between the first and last track point: with x
					// from 0 to 1000 and numOfPosts 4, postStep is 200 and posts stand at 200,
					// 400, 600 and 800.
					float postStep = (GUISettingss.currentTrackPoints[GUISettingss.currentTrackPoints.Length - 1].x - GUISettingss.currentTrackPoints[0].x) / (numOfPosts + 1);
					Vector3 pos = new Vector3(postStep + GUISettingss.currentTrackPoints[0].x, 0f, 150f);
					// Height comes from every step-th point: with 50 points and 4 posts, step is
					// 10 and points 10, 20, 30 and 40 are sampled, each raised by postHeight.
					int step = GUISettingss.currentTrackPoints.Length / (numOfPosts + 1);
					int curIndex = step;
					for (int i = 0; i < numOfPosts; i++){
						pos.y = GUISettingss.currentTrackPoints[curIndex].y + postHeight;
						newPost = (Transform)Instantiate(lightPost, pos, Quaternion.identity);
						newPost.Find("Farol").gameObject.GetComponent<Renderer>().material = obstaclesMaterials[index];
						newPost.Find("Column").gameObject.GetComponent<Renderer>().material = postMaterials[index];
						if (GUISettingss.fasterRender){
							newPost.Find("Farol").Find("Spotlight").gameObject.GetComponent<Light>().shadows = LightShadows.None;
						}
						pos.x = pos.x + postStep;
						curIndex += step;
					}
				}
			}
			GameObject origPointStart = GameObject.Find("StartPoint");
			GameObject origPointEnd = GameObject.Find("EndPoint");
			GameObject proFlagStart = GameObject.Find("StartPoint/StartFlag");
			GameObject proFlagEnd = GameObject.Find("EndPoint/EndFlag");
			// Goals from an earlier activation are removed before new ones take the same names.
			Destroy (GameObject.Find(startPointName));
			Destroy (GameObject.Find(endPointName));
			GameObject starterPointTemp = (GameObject) Instantiate (starterPoint, origPointStart.transform.position, Quaternion.identity);
			starterPointTemp.name = startPointName;
			if (Application.loadedLevelName == "Editor"){
				proFlagStart.GetComponent<Renderer>().enabled = false;
			}
			GameObject enderPointTemp;
			// The start goal ends up 100 units left of the StartPoint marker, and the end goal 100
			// units right of EndPoint.
			starterPointTemp.transform.position =  new Vector3(starterPointTemp.transform.position.x - 100f, starterPointTemp.transform.position.y, starterPointTemp.transform.position.z);
			enderPointTemp = (GameObject)Instantiate (enderPoint, origPointEnd.transform.position, Quaternion.identity);
			enderPointTemp.name = endPointName;
			enderPointTemp.transform.position =  new Vector3(enderPointTemp.transform.position.x + 100f, enderPointTemp.transform.position.y, enderPointTemp.transform.position.z);
			if (Application.loadedLevelName == "Editor"){
				proFlagEnd.GetComponent<Renderer>().enabled = false;
			}
			foreach (GameObject bird in GameObject.FindGameObjectsWithTag("Bird")){
				Destroy (bird);
			}
			if (!GUISettingss.fasterRender){
				if (Application.loadedLevelName == "Game"){
					// Integer Random.Range excludes its upper bound, so 5 to 9 flocks appear.
					int quantity = UnityEngine.Random.Range (5, 10);
					for (int i = 0; i < quantity; i++){
						GameObject flock = (GameObject)Instantiate(birds[index], new Vector3(UnityEngine.Random.Range(-GUISettingss.birdLimitX * 0.8f, GUISettingss.birdLimitX * 0.8f),  GUISettingss.birdLimitY * 1.5f, UnityEngine.Random.Range(-GUISettingss.birdLimitZ * 0.7f, GUISettingss.birdLimitZ * 3.0f)), Quaternion.identity);
						// Every flock after the first loses its AudioSource, so only one flock is
						// heard.
						if (i > 0){
							Destroy((AudioSource)flock.GetComponentInChildren(typeof(AudioSource)));
						}
					}
				}
			}
			terrainCreated = true;
		}
		else {
			terrainCreated = false;
		}
		GUISettingss.firstTime = false;
	}
	
	
	
	
	
	
	public virtual void  ReloadTerrain (){
		skyGroundCtrl.ReloadSkyGround();
		// Rebuilds only the current terrain and its sky; posts, goals and birds from the last
		// ActivateTerrain stay as they are.
		if (currentIndex == 0){
			((MountainChain)terrains[currentIndex].GetComponent(typeof(MountainChain))).DeactivateTerrain();
			((MountainChain)terrains[currentIndex].GetComponent(typeof(MountainChain))).ActivateTerrain();
		}
		else if (currentIndex == 1){
			((DesertDunes)terrains[currentIndex].GetComponent(typeof(DesertDunes))).DeactivateTerrain();
			((DesertDunes)terrains[currentIndex].GetComponent(typeof(DesertDunes))).ActivateTerrain();
		}
		else if (currentIndex == 2){
			((MountainPath)terrains[currentIndex].GetComponent(typeof(MountainPath))).DeactivateTerrain();
			((MountainPath)terrains[currentIndex].GetComponent(typeof(MountainPath))).ActivateTerrain();
		}
		else{
			((WoodTrack)terrains[currentIndex].GetComponent(typeof(WoodTrack))).DeactivateTerrain();
			((WoodTrack)terrains[currentIndex].GetComponent(typeof(WoodTrack))).ActivateTerrain();
		}
	}
	
	public virtual Texture2D[] GetTerrainImages (){
		return imagesTerrain;
	}

	
	public virtual GameObject[] GetTerrainObjects (){
		return obstaclesTerrain;
	}
	
	/// <summary>
	/// currentIndex selects the entry, so obstaclesMaterials and obstacleSounds need one element
	/// per terrain index.
	/// </summary>
	public virtual Material GetMaterial (){
		return obstaclesMaterials[currentIndex];
	}
	
	public virtual int GetTerrainIndex (){
		return currentIndex;
	}
	
	public virtual AudioClip GetObstacleSound() {
		return obstacleSounds[currentIndex];
	}
}
