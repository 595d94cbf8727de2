/*
 * Runs the bar that moves between the Game, Settings, Editor and About scenes, and the pause that
 * slows time and mutes sound in Game. Update reads input: in gamepad (ps3) mode, the D-pad steps
 * navRef through 0..3 while paused, A loads that scene and Y toggles pause; otherwise the mouse
 * position shows or hides the bar. OnGUI draws the bar, the pause menu and the split-screen second
 * camera, straight to the screen or, in VR About, into rendTexture. Start and quit write the
 * shared settings to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System;


[Serializable]
public class GUINavegation : MonoBehaviour
{
	
	public GUISkin skinleft;
	public GUISkin skincenter;
	public GUISkin skinright;
	public GUISkin skinalone;
	public GUISkin skinBGletters;
	public RenderTexture rendTexture;

	public GUISkin skinleftPS3;
	public GUISkin skincenterPS3;
	public GUISkin skinrightPS3;
	public GUISkin skinalonePS3;
	public static bool showSecondCamera  = false;
	public static bool paused =  false;
	bool showBar;
	public static bool showBarExt;
	/// <summary>
	/// Selected bar item: 0 Game, 1 Settings, 2 Editor, 3 About; Start sets it from the scene.
	/// </summary>
	int navRef = 0;
	/// <summary>
	/// True once both pads' D-pad left and right are released, so a held button steps only once.
	/// </summary>
	bool bodyLeanZero;

	public static bool loading = false;
	 
	float maxheight;
	float maxwidth;
	float halfmaxwidth;

	public static string gamestate = null;

	/// <summary>
	/// The same guard for Y, so pause toggles once per press.
	/// </summary>
	bool menuZero;

	/// <summary>
	/// Fixed steps since the last Update, frames in a row above 50 of them, and whether the
	/// Update-triggered FixFrameRate has run.
	/// </summary>
	int fxupcount = 0;
	int excdcount = 0;
	bool fratefixd = false;

	bool isMobile;

	float updateInterval;
    float accum = 0.0f;
    int frames = 0;
    float timeleft;
    string fpsText;
    bool showFPS=false;
	public virtual void Start()
	{
		useGUILayout = false;
		showBar = true;
		showBarExt = true;
		bodyLeanZero = true;
		menuZero = true;

		updateInterval = 0.5f;
		timeleft = updateInterval;  

		prevVRPause=false;

		showFPS = false;

		StartCoroutine(FixFrameRate(false));

		loading = false;
		navRef = 0;
		fxupcount = 0;
		excdcount = 0;
		fratefixd = false;
		paused = false;

		isMobile = PlayIntroSound.mobile;

		if (Application.loadedLevelName == "Game") {
			navRef = 0;
		}
		if (Application.loadedLevelName == "Settings") {
			navRef = 1;
		}
		if (Application.loadedLevelName == "Editor") {
			navRef = 2;
		}
		if (Application.loadedLevelName == "About") {
			navRef = 3;
		}

		// Game and Editor run at six times speed, other scenes at normal speed.
		if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "Editor") {
			Time.timeScale = 6f;
		}
		else {
			Time.timeScale = 1;
		}


		// Every AudioSource found at start is made audible up to 10000 units away.
		AudioSource[] audioSources = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
		foreach(AudioSource audioS in audioSources)
		{
			audioS.maxDistance = 10000;
		}


		if (GUISettingss.gamePad) {
			if (InputManager.iDSet==false) StartCoroutine(InputManager.IdentifyIDs());
		}

		// Saves at every scene start as well as on quit, and writes them to disk, so preferences
		// persist even if the app is killed.
		SavePreferences();
		PlayerPrefs.Save();

	}


	/// <summary>
	/// In Game, runs one frame at timeScale 0.5 with fixedDeltaTime 0.005, then returns to 6 while
	/// fixedDeltaTime stays 0.005. With mark set it records the run, so Update starts it at most
	/// once.
	/// </summary>
	public virtual IEnumerator FixFrameRate(bool mark){
		
		if (Application.loadedLevelName == "Game") {
			Time.timeScale = 0.5f;
			Time.fixedDeltaTime = 0.005f;
			yield return null;
			Time.timeScale = 6f;
			if (mark==true) fratefixd = true;
		}
		yield break;


	}

	public virtual void FixedUpdate(){

		// Update reads this count and resets it every frame.
		fxupcount++;

	}


	public virtual void Update()
	{

		if (showFPS) {
			timeleft -= Time.deltaTime;  
			// deltaTime is scaled, so timeScale/deltaTime is frames per real second: at timeScale
			// 6, a deltaTime of 0.1 gives 60.
			accum += Time.timeScale/Time.deltaTime;  
			++frames;  
			// The interval counts down in scaled time, so at timeScale 6 it lasts about 0.083 real
			// seconds.
			if( timeleft <= 0.0f ) {  
				fpsText = ""+(accum/frames).ToString("f2");  
				timeleft = updateInterval;  
				accum = 0.0f;  
				frames = 0;  
			}
		}


		// More than 50 fixed steps in one frame. With timeScale 6 and fixedDeltaTime 0.005, a real
		// second asks for 1200 steps, so at 20 frames a second each frame runs about 60. Eleven
		// such frames in a row start FixFrameRate(true).
		if (fxupcount > 50) {
			excdcount++;
		}
		else {
			excdcount = 0;
		}

		fxupcount = 0;

		if (excdcount > 10) {
			excdcount = 0;
			if (!fratefixd) {
				StartCoroutine(FixFrameRate(true));
			}
		}

		if (GUISettingss.showNavBar) {
			showBar = true;
		}
		else {
			// Input.mousePosition is bottom-up, so this is the top tenth of the screen; a pointer
			// outside both rects, off screen, keeps the last state.
			Rect topArea = new Rect(0, Screen.height*0.9f,Screen.width, Screen.height*0.1f);
			if(topArea.Contains(Input.mousePosition))
			{
				showBar = true;
			}
			Rect belowTopArea = new Rect(0, 0, Screen.width, Screen.height*0.9f);
			if(belowTopArea.Contains(Input.mousePosition))
			{
				showBar = false;
			}
		}




		bool ctrlDown = Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand);
		// Ctrl or Cmd with K switches gamepad mode, except in About.
		if (Input.GetKeyDown("k") && ctrlDown && Application.loadedLevelName!="About") {
			GUISettingss.ps3 = !GUISettingss.ps3;
		}
		if (GUISettingss.ps3) {
			if (paused) {
				if (InputManager.GetButton("DPL",1)==false && InputManager.GetButton("DPL",2)==false && InputManager.GetButton("DPR",1)==false && InputManager.GetButton("DPR",2)==false ) {
					bodyLeanZero = true;
				}
				// Precedence makes this (released && pad) || arrow key, so arrow keys step on
				// every press regardless of the guard. navRef clamps to 0..3 and does not wrap.
				if (bodyLeanZero && (InputManager.GetButton("DPL",1) || InputManager.GetButton("DPL",2)) || Input.GetKeyDown("left")) {
					bodyLeanZero = false;
					navRef--;
					if (navRef<0) {
						navRef = 0;
					}
				}
				if (bodyLeanZero && (InputManager.GetButton("DPR",1) || InputManager.GetButton("DPR",2)) || Input.GetKeyDown("right")) {
					bodyLeanZero = false;
					navRef++;
					if (navRef>3)  {
						navRef = 3;
					}
				}
				if (InputManager.GetButtonDown("A",1) || InputManager.GetButtonDown("A",2) || Input.GetKeyDown("space")) {
					if (navRef==0) {


						StartCoroutine(LoadGame());

					}
					if (navRef==1) {


						StartCoroutine(LoadSettings());

					}
					if (navRef==2) {


						StartCoroutine(LoadEditor());

					}
					if (navRef==3) {


						StartCoroutine(LoadAbout());

					}
				}
			}

			if (InputManager.GetButton("Y",1)==false && InputManager.GetButton("Y",2)==false) {
				menuZero = true;
			}
			// The p key also needs menuZero. In About, the toggle waits until
			// UIAbout.messageString is empty.
			if (menuZero && (InputManager.GetButton("Y",1) || InputManager.GetButton("Y",2) || Input.GetKeyDown("p"))) {
				if (Application.loadedLevelName == "About") {
					if (UIAbout.messageString=="") {
						menuZero = false;
						paused = !paused;
						if (paused) {
							// Pausing clears the UI selection; unpausing asks About to update its
							// interface.
							EventSystem.current.firstSelectedGameObject = null;
							EventSystem.current.SetSelectedGameObject(null);
						}
						else {
							UIAbout.updateInterface = true;
						}
						ExecutePause();
					}
				}
				else {
					menuZero = false;
					paused = !paused;
					ExecutePause();
				}
			}


		}
	}

	public virtual void VrFocusAcquired(){
		// Acts only when the state differs: ExecutePause flips by timeScale rather than reading
		// paused, so a second call would undo the first.
		if (paused) {
			paused = false;
			ExecutePause();
		}
	}

	public virtual void VrFocusLost(){
		if (!paused) {
			paused = true;
			ExecutePause();
		}

	}

	public virtual void RecenteredPose(){
		UnityEngine.XR.InputTracking.Recenter();
	}

	/// <summary>
	/// Only Game is affected, and the branch is chosen by timeScale. Exactly 6 counts as running,
	/// so it slows to 0.5 and mutes every AudioSource except those named Radio Station. Any other
	/// value, including FixFrameRate's 0.5 frame, restores 6 with fixedDeltaTime 0.05 and unmutes
	/// all.
	/// </summary>
	public virtual void ExecutePause(){
		if (Application.loadedLevelName == "Game") {
			if (Time.timeScale == 6f) {
				Time.timeScale = 0.5f;
				Time.fixedDeltaTime = 0.005f;
				AudioSource[] audioSources = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
				foreach(AudioSource audioS in audioSources)
				{
					if(audioS.transform.name!="Radio Station"){
						audioS.mute = true;
					}
				}
			}
			else {
				Time.timeScale = 6f;
				Time.fixedDeltaTime = 0.05f;
				AudioSource[] audioSources = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
				foreach(AudioSource audioS in audioSources)
				{
					audioS.mute =false;
				}
			}
		}

	}

	public virtual IEnumerator LoadGame(){
		// loading is set at once; the scene loads a frame later, after UIAbout.coincharged is
		// cleared.
		loading = true;
		yield return null;
		UIAbout.coincharged = false;
		Application.LoadLevel("Game");
	}

	public virtual IEnumerator LoadSettings(){
		// Each load waits a frame, so it runs outside the OnGUI or Update call that started it.
		yield return null;
		Application.LoadLevel("Settings");
	}

	public virtual IEnumerator LoadEditor(){
		yield return null;
		Application.LoadLevel("Editor");
	}

	public virtual IEnumerator LoadAbout(){
		yield return null;
		Application.LoadLevel("About");
	}

	public virtual void Awake(){

		if (GUISettingss.vr) {
			RenderTexture.active = null;
		}
	}

	public virtual void OnGUI()
	{

		if (!GUISettingss.vr) {
			OnGUItoTex();
		}
		else {
			// In VR only About draws here; the Settings screen calls OnGUItoTex itself. On Repaint
			// the GUI renders into rendTexture, cleared to transparent, and the screen is made
			// active again after every event.
			if (Application.loadedLevelName == "About") {
				if(Event.current.type.Equals(EventType.Repaint))
				{
					RenderTexture.active = rendTexture;
					GL.Clear(false, true,new Color(0,0,0,0));
					GUI.matrix = Matrix4x4.TRS( Vector3.zero,Quaternion.AngleAxis(0, new Vector3(0,1,0)), new Vector3(1,1,1) );
					OnGUItoTex();
				}
				RenderTexture.active = null;
			}
		}

	}

	bool prevVRPause = false;

	public virtual void OnGUItoTex(){
		// Nothing is drawn while an image is being taken.
		if (GUISettingss.isTakingImage) {
			return;
		}




		string labelNavBar = null;


		if (GUISettingss.vr) {
			
				if (paused) {

					GUI.enabled = GUISettingss.isOnlineTrackLoaded;

					if (Application.loadedLevelName == "Game") {
						labelNavBar = LanguageManager.GetText("New Game");
					}
					else {
						labelNavBar = LanguageManager.GetText("Game");
					}

					// VR draws on a fixed 1024-square canvas.
					maxwidth=1024;
					maxheight=1024;
					halfmaxwidth=512;

					GUI.skin = skinleftPS3;
					// Each grid has one item and a selection of navRef minus its place, so only
					// the item where that is 0 shows selected. With navRef 2, Editor gets 0 and
					// the others get 2, 1 and -1.
					GUI.SelectionGrid(new Rect(halfmaxwidth-240, 0, 120, 60), navRef , new string[]{labelNavBar}, 1);
					GUI.skin = skincenterPS3;
					GUI.SelectionGrid(new Rect(halfmaxwidth-120, 0, 120, 60), navRef-1 , new string[]{LanguageManager.GetText("Settings")}, 1);
					GUI.SelectionGrid(new Rect(maxwidth*0.5f, 0, 120, 60), navRef-2 , new string[]{LanguageManager.GetText("Editor")}, 1);
					GUI.skin = skinrightPS3;
					GUI.SelectionGrid(new Rect(halfmaxwidth+120, 0, 120, 60), navRef-3 , new string[]{LanguageManager.GetText("About")}, 1);


				}
				if (showFPS) {
					GUI.skin = skinalonePS3;
					GUI.Label(new Rect(halfmaxwidth-200, maxheight*0.5f, 400, 40), fpsText);
				}

			// In VR two-player Game, rendTexture covers the whole screen.
			if (Application.loadedLevelName == "Game" && GUISettingss.multiplayer) {
				RenderTexture.active = null;
				GUI.matrix = Matrix4x4.TRS( Vector3.zero,Quaternion.AngleAxis(0, new Vector3(0,1,0)), new Vector3(1,1,1) );
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), rendTexture, ScaleMode.StretchToFill, false, 0);
			}
		}
		else {
			if(Application.loadedLevelName=="Game"  && GUISettingss.multiplayer){
				if(showSecondCamera){
					if(GUISettingss.gameMode==1){
						// Mode 1: the group clips to the right half and the full-size texture sits
						// half a screen left, so the texture's right half fills the screen's right
						// half. Mode 2 does the same with bottom halves, GUI y being top-down.
						GUI.BeginGroup(new Rect(Screen.width*0.5f, 0, Screen.width*0.5f, Screen.height));
						GUI.DrawTexture(new Rect(-Screen.width*0.5f, 0, Screen.width, Screen.height), rendTexture, ScaleMode.StretchToFill, false, 0);
						GUI.EndGroup();
					}
					if(GUISettingss.gameMode==2){
						GUI.BeginGroup(new Rect(0, Screen.height*0.5f, Screen.width, Screen.height*0.5f));
						GUI.DrawTexture(new Rect(0, -Screen.height*0.5f, Screen.width, Screen.height), rendTexture, ScaleMode.StretchToFill, false, 0);
						GUI.EndGroup();
					}
				}
			}

			if (GUISettingss.ps3) {
				if (paused) {

					GUI.enabled = GUISettingss.isOnlineTrackLoaded;

					if (Application.loadedLevelName == "Game") {
						labelNavBar = LanguageManager.GetText("New Game");
					}
					else {
						labelNavBar = LanguageManager.GetText("Game");
					}
					GUI.skin = skinleftPS3;
					// The buttons take clicks; the grids below only mark the selected item.
					if(GUI.Button(new Rect(Screen.width*0.5f-240, 0, 120, 60), labelNavBar)){	
						StartCoroutine(LoadGame());
					}
					GUI.skin = skincenterPS3;
					if(GUI.Button(new Rect(Screen.width*0.5f-120, 0, 120, 60), LanguageManager.GetText("Settings"))){
						StartCoroutine(LoadSettings());
					}
					if(GUI.Button(new Rect(Screen.width*0.5f, 0, 120, 60), LanguageManager.GetText("Editor"))){
						StartCoroutine(LoadEditor());
					}
					GUI.skin = skinrightPS3;
					if(GUI.Button(new Rect(Screen.width*0.5f+120, 0, 120, 60), LanguageManager.GetText("About"))){
						StartCoroutine(LoadAbout());
					}
					//If paused selectbox indicates selected
					GUI.skin = skinleftPS3;
					// A one-item grid with selection 0, drawn over the navRef button, shows it
					// selected.
					if (navRef==0) GUI.SelectionGrid(new Rect(Screen.width*0.5f-240, 0, 120, 60), 0 , new string[]{labelNavBar}, 1);
					GUI.skin = skincenterPS3;
					if (navRef==1) GUI.SelectionGrid(new Rect(Screen.width*0.5f-120, 0, 120, 60), 0 , new string[]{LanguageManager.GetText("Settings")}, 1);
					if (navRef==2) GUI.SelectionGrid(new Rect(Screen.width*0.5f, 0, 120, 60), 0 , new string[]{LanguageManager.GetText("Editor")}, 1);
					GUI.skin = skinrightPS3;
					if (navRef==3) GUI.SelectionGrid(new Rect(Screen.width*0.5f+120, 0, 120, 60), 0 , new string[]{LanguageManager.GetText("About")}, 1);
				}
			}
			else {

				// If the screen is narrower than widthLimit, or the device is mobile, the GUI is
				// scaled so a canvas widthLimit wide fills the screen width, with maxheight
				// keeping the aspect. With 1024 on an 800×600 screen the scale is 0.78125 and
				// maxheight is 768, using int division.
				if (Screen.width<GUISettingss.widthLimit || isMobile) {
					maxwidth = GUISettingss.widthLimit;
					halfmaxwidth = GUISettingss.widthLimit*0.5f;
					maxheight = GUISettingss.widthLimit*Screen.height/Screen.width;
					GUI.matrix = Matrix4x4.TRS( Vector3.zero,Quaternion.AngleAxis(0, new Vector3(0,1,0)), new Vector3((float)Screen.width/GUISettingss.widthLimit,(float)Screen.width/GUISettingss.widthLimit,1) );

				}
				else {
					maxwidth = Screen.width;
					halfmaxwidth = Screen.width*0.5f;
					maxheight = Screen.height;
				}
				
				if (showBar && showBarExt) {
					if (Application.loadedLevelName != "Game") {
						// Outside Game the bar is disabled while settings are disabled or the
						// online track isn't loaded.
						if (GUISettingss.disabled || GUISettingss.isOnlineTrackLoaded==false) {
							GUI.enabled = false;
						}
					}

					if (Application.loadedLevelName == "Game") {
						labelNavBar = LanguageManager.GetText("New Game");
					}
					else {
						labelNavBar = LanguageManager.GetText("Game");
					}

					// In Game the bar is hidden while a video is being saved.
					if (Application.loadedLevelName != "Game" || VideoControl.saveVideo == false ) {

						// In Game and Editor, a skinBGletters label sits one pixel left of and
						// below each button, behind it.
						if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "Editor") {
							GUI.skin = skinBGletters;
							GUI.Label(new Rect(halfmaxwidth-241, 1, 120, 60), labelNavBar);
						}

						GUI.skin = skinleft;
						if(GUI.Button(new Rect(halfmaxwidth-240, 0, 121, 60), labelNavBar)){
							// Compares against the translated text, so startNewGame is set when
							// the label is the New Game one shown in Game.
							if (labelNavBar==LanguageManager.GetText("New Game")) {
								GUISettingss.startNewGame = true;
							}
							StartCoroutine(LoadGame());
						}

						if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "Editor") {
							GUI.skin = skinBGletters;
							GUI.Label(new Rect(halfmaxwidth-121, 1, 120, 60), LanguageManager.GetText("Settings"));
						}

						GUI.skin = skincenter;
						if(GUI.Button(new Rect(halfmaxwidth-120, 0, 121, 60), LanguageManager.GetText("Settings"))){
							StartCoroutine(LoadSettings());
						}

						if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "Editor") {
							GUI.skin = skinBGletters;
							GUI.Label(new Rect(halfmaxwidth-1, 1, 120, 60), LanguageManager.GetText("Editor"));
						}

						GUI.skin = skincenter;
						if(GUI.Button(new Rect(maxwidth*0.5f, 0, 121, 60), LanguageManager.GetText("Editor"))){
							StartCoroutine(LoadEditor());
						}

						if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "Editor") {
							GUI.skin = skinBGletters;
							GUI.Label(new Rect(halfmaxwidth+119, 1, 120, 60), LanguageManager.GetText("About"));
						}

						GUI.skin = skinright;
						if(GUI.Button(new Rect(halfmaxwidth+120, 0, 120, 60), LanguageManager.GetText("About"))){
							StartCoroutine(LoadAbout());
						}
						// Marks the current scene's button; Game gets no mark.
						GUI.skin = skincenter;
						if (Application.loadedLevelName=="Settings") GUI.SelectionGrid(new Rect(halfmaxwidth-120, 0, 120, 60), 0 , new string[]{LanguageManager.GetText("Settings")}, 1);
						if (Application.loadedLevelName=="Editor") GUI.SelectionGrid(new Rect(maxwidth*0.5f, 0, 120, 60), 0 , new string[]{LanguageManager.GetText("Editor")}, 1);
						GUI.skin = skinright;
						if (Application.loadedLevelName=="About") GUI.SelectionGrid(new Rect(halfmaxwidth+120, 0, 120, 60), 0 , new string[]{LanguageManager.GetText("About")}, 1);
					}
				}
			}

		}
	}



	/// <summary>
	/// Writes to PlayerPrefs without saving to disk; Start follows it with PlayerPrefs.Save.
	/// Booleans are stored as 1 or 0, and entries 0 and 1 of each per-player array go under keys
	/// ending in 1 and 2.
	/// </summary>
	public virtual void SavePreferences(){

		PlayerPrefs.SetFloat("VolumeFX",GUISettingss.volumeFX);
		PlayerPrefs.SetFloat("VolumeBG",GUISettingss.volumeBG);



		PlayerPrefs.SetString("Track",GUISettingss.trackName);
		PlayerPrefs.SetInt("TrackType",GUISettingss.trackType);
		PlayerPrefs.SetInt("Terrain",GUISettingss.selectedTerrain);

		PlayerPrefs.SetInt("ShowInstructions",GUISettingss.showInstructions ? 1 : 0);
		PlayerPrefs.SetInt("ShowControls",GUISettingss.showControls ? 1 : 0);
		PlayerPrefs.SetInt("InvertControls",GUISettingss.invertControls ? 1 : 0);

		PlayerPrefs.SetInt("HorizontalControls",GUISettingss.horizControls ? 1 : 0);
		PlayerPrefs.SetInt("AnalogControl",GUISettingss.analogControl ? 1 : 0);

		PlayerPrefs.SetInt("NightMode",GUISettingss.nightMode ? 1 : 0);
		PlayerPrefs.SetInt("FasterRender",GUISettingss.fasterRender ? 1 : 0);
		PlayerPrefs.SetInt("NavigationBar",GUISettingss.showNavBar ? 1 : 0);

		PlayerPrefs.SetInt("GameMode",GUISettingss.gameMode);
		PlayerPrefs.SetInt("Pilot1",GUISettingss.pilot[0]);
		PlayerPrefs.SetInt("Pilot2",GUISettingss.pilot[1]);
		PlayerPrefs.SetInt("Bike1",GUISettingss.bike[0]);
		PlayerPrefs.SetInt("Bike2",GUISettingss.bike[1]);
		PlayerPrefs.SetInt("Helmet1",GUISettingss.helmet[0]);
		PlayerPrefs.SetInt("Helmet2",GUISettingss.helmet[1]);
		PlayerPrefs.SetInt("RiderStyle1",GUISettingss.riderStyle[0]);
		PlayerPrefs.SetInt("RiderStyle2",GUISettingss.riderStyle[1]);
		PlayerPrefs.SetInt("BikeStyle1",GUISettingss.bikeStyle[0]);
		PlayerPrefs.SetInt("BikeStyle2",GUISettingss.bikeStyle[1]);
		PlayerPrefs.SetInt("HelmetStyle1",GUISettingss.helmetStyle[0]);
		PlayerPrefs.SetInt("HelmetStyle2",GUISettingss.helmetStyle[1]);

		PlayerPrefs.SetInt("Language",GUISettingss.defaultLanguage);
		PlayerPrefs.SetString("LangVersions", GUISettingss.langsVersions);


		// Lists are joined with newlines and none at the end: entries a and b give a, newline, b,
		// and an empty list gives an empty string.
		string strTrackTimes = "";
		for (int j=0; j<GUISettingss.trackTimeList.Count; j++) {
			strTrackTimes += GUISettingss.trackTimeList[j];
			if (j<GUISettingss.trackTimeList.Count-1) strTrackTimes += "\n";
		}
		PlayerPrefs.SetString("TrackTimes",strTrackTimes);


		string strRatedTracks = "";
		for (int j=0; j<GUISettingss.ratedTracks.Count; j++) {
			strRatedTracks += GUISettingss.ratedTracks[j];
			if (j<GUISettingss.ratedTracks.Count-1) strRatedTracks += "\n";
		}
		PlayerPrefs.SetString("RatedTracks",strRatedTracks);

	}

	public virtual void OnApplicationQuit(){
		SavePreferences();
	}

	public virtual IEnumerator StopGame(){
		// Waits a frame, then destroys the object with that name.
		yield return 0;
		Destroy(GameObject.Find("Moto_TRS(Clone)2"));
	}
}
