/*
 * Runs the intro scene: it plays the intro sound, loads saved settings into the static
 * GUISettingss, checks the licence for the chosen store and preloads the "Game" scene while
 * holding back its activation. Start begins the scene load and the InitializeGame coroutine. The
 * coroutine writes UIAbout.unlocked, messageString and finally the static allchecks flag. Update
 * polls allchecks together with Splash.copyDone, LanguageManager.allDone and the load progress to
 * decide when to switch scenes. The static fields carry results on to later scenes, and
 * UpdatetInterface turns messageString and checkDownload into UI each frame.
 */
using chipmunk.Scripts;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using chipmunk.Components;

[System.Serializable]

public class PlayIntroSound : MonoBehaviour {

	/// <summary>
	/// Saved email and key. InitializeGame clears both, then reloads them from PlayerPrefs only on
	/// the store paths that reach the key check.
	/// </summary>
	public static string theemail = "";
	public static string thecode = "";

	public static string gameversion = "9.0.0.0";
	public static string gameNameKEY = "Motorbike";
	public static string gameNameURL = "Motorbike";
	public static string gameNameZIP = "Motorbike";

	[Header("UI interface")]
	public Text textMessage;
	public GameObject buttonDownload;

	[Header("Parameters")]
	public AppStore appStore = AppStore.Mobile;
	public bool PadControl;
	public bool VR;
	public IAPCheckout iapCheckout;

	private string theresult;
	private string messageString = "";

	/// <summary>
	/// The published versions start as copies of the local ones and are overwritten by server text
	/// only on the Mobile store. Comparing publmayorversion with mayorversion decides whether the
	/// download button appears.
	/// </summary>
	public static string publishedversion;
	public static string mayorversion;
	public static string publmayorversion;
	/// <summary>
	/// Becomes true once the licence checks end. Update waits for it before the normal scene
	/// release, and OculusCheckIDCallback can set it from an asynchronous reply.
	/// </summary>
	public static bool allchecks = false;
	public static bool mobile = false;

	/// <summary>
	/// One-shot flag. It is set after the version fetch and cleared by UpdatetInterface once that
	/// method has decided the button's visibility.
	/// </summary>
	private bool checkDownload;

	private AsyncOperation asyncOperation;

	public static bool gamepadConnected;

	// RenderTexture for canvas1 (main camera that renders HUD for VR mode)
	public RenderTexture rendTexture;
	public GUIStyle styleHD;

	/// <summary>
	/// Runs before Start, so the VR and store flags are in place before InputManager.SetPad and
	/// InitializeGame read them. xri is true only for Oculus in VR, and vos only for the iOS App
	/// Store in VR.
	/// </summary>
	public virtual void Awake () {
		GUISettingss.vr = VR;
		InputManager.xri = (appStore == AppStore.Oculus && GUISettingss.vr) ? true : false;
		InputManager.vos = (appStore == AppStore.iOSAppStore && GUISettingss.vr) ? true : false;
		
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
		// The four stores listed here get unibill false; any other store gets true. Start enables
		// iapCheckout for the iOS App Store, Mac App Store, Amazon and Windows Store.
		if (appStore == AppStore.Mobile || appStore == AppStore.Unlocked || appStore == AppStore.Oculus || appStore == AppStore.Steam)
		{
			UIAbout.unibill = false;
		}
		else
		{
			UIAbout.unibill = true;
		}

		UIAbout.appStore = appStore;
		// Update raises timeScale to 6, so it is reset to 1 here. The Time.time thresholds in
		// Update and the waits in InitializeGame are multiplied by it.
		Time.timeScale = 1;
	}

	public virtual void Start () {
		// Deshabilitamos la activacion automatica de la siguiente escena 
		asyncOperation = SceneManager.LoadSceneAsync("Game");                                         
		// With activation disallowed, Unity holds the load at progress 0.9 until Update sets
		// allowSceneActivation to true.
		asyncOperation.allowSceneActivation = false;
		
		if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
		{
			mobile = true;
		}
		
		// Reassigned on every Start, so these local values are the ones compared with the server
		// files on the Mobile store.
		gameversion = "9.0.0.0";

		// mayorversion solo se modifica si hemos hecho cambios en el c�digo o est�n involucrados los objetos f�sicos que pueden cambiar la partida
		mayorversion = "48";

		allchecks = false;

		// The SetPad result decides PadControl. IdentifyIDs runs alongside as a separate
		// coroutine.
		GUISettingss.gamePad = InputManager.SetPad ();
		StartCoroutine ( InputManager.IdentifyIDs () );

		if (GUISettingss.gamePad) {
			PadControl = true;
		}

		// InitializeGame runs synchronously up to its first yield, so all settings are loaded
		// before the following lines execute.
		StartCoroutine (InitializeGame ());

		textMessage.gameObject.SetActive (false);
		buttonDownload.gameObject.SetActive (false);

		GUISettingss.ps3 = PadControl;

		if (VR) {
			// VR forces ps3 to true whether or not a pad was found.
			GUISettingss.ps3 = true;
		}

		GUISettingss.replay = true;
		Recorder.replay = GUISettingss.replay;
		Time.timeScale = 1;

		if (appStore == AppStore.iOSAppStore || appStore == AppStore.MacAppStore || appStore == AppStore.Amazon || appStore == AppStore.WindowsStore) {
			iapCheckout.enabled = true;
		}
	}

	public virtual IEnumerator InitializeGame () {
		int koins;
		
		// Filled only from the pay-per-play server reply.
		koins = 0;
		
		if (!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Play();
		}

		publishedversion = gameversion;
		publmayorversion = mayorversion;
		UIAbout.coincharged = false;
		theemail = "";
		thecode = "";

		GUISettingss.volumeFX = PlayerPrefs.GetFloat ("VolumeFX", 1f);
		GUISettingss.volumeBG = PlayerPrefs.GetFloat ("VolumeBG", 0.5f);
		GUISettingss.trackName = PlayerPrefs.GetString ("Track", "01 - Basics Bumps");
		GUISettingss.trackType = PlayerPrefs.GetInt ("TrackType", 0);
		GUISettingss.selectedTerrain = PlayerPrefs.GetInt ("Terrain", 0);
		GUISettingss.showInstructions = (PlayerPrefs.GetInt ("ShowInstructions", 1) == 1 ? true : false);
		GUISettingss.showControls = (PlayerPrefs.GetInt ("ShowControls", 1) == 1 ? true : false);
		GUISettingss.invertControls = (PlayerPrefs.GetInt ("InvertControls", 0) == 1 ? true : false);
		GUISettingss.horizControls = (PlayerPrefs.GetInt ("HorizontalControls", 1) == 1 ? true : false);
		GUISettingss.analogControl = (PlayerPrefs.GetInt ("AnalogControl", 0) == 1 ? true : false);
		GUISettingss.nightMode = (PlayerPrefs.GetInt ("NightMode", 0) == 1 ? true : false);
		GUISettingss.fasterRender = (PlayerPrefs.GetInt ("FasterRender", 0) == 1 ? true : false);
		GUISettingss.classicControl = InputManager.xri;
		GUISettingss.showNavBar = (PlayerPrefs.GetInt ("NavigationBar", 1) == 1 ? true : false);
		GUISettingss.gameMode = PlayerPrefs.GetInt ("GameMode", 0);
		
		// Scene decoration is the inverse of the saved FasterRender option.
		GUISettingss.decorate = !GUISettingss.fasterRender;

		// A saved mode of 3 is reset to 0, and so is any mode on mobile with no pad. Any mode left
		// non-zero turns multiplayer on.
		if (GUISettingss.gameMode == 3)
		{
			GUISettingss.gameMode = 0;
		}
		if (PlayIntroSound.mobile && InputManager.padsQty < 1)
		{
			GUISettingss.gameMode = 0;
		}

		if (GUISettingss.gameMode == 0)
		{
			GUISettingss.multiplayer = false;
		}
		else
		{
			GUISettingss.multiplayer = true;
		}
		
		GUISettingss.pilot[0] = PlayerPrefs.GetInt ("Pilot1", 0);
		GUISettingss.pilot[1] = PlayerPrefs.GetInt ("Pilot2", 1);
		GUISettingss.bike[0]= PlayerPrefs.GetInt ("Bike1", 0);
		GUISettingss.bike[1] = PlayerPrefs.GetInt ("Bike2", 1);
		GUISettingss.helmet[0] = PlayerPrefs.GetInt ("Helmet1", 1);
		GUISettingss.helmet[1]= PlayerPrefs.GetInt ("Helmet2", 1);
		
		GUISettingss.riderStyle[0] = PlayerPrefs.GetInt ("RiderStyle1", 0);
		GUISettingss.riderStyle[1] = PlayerPrefs.GetInt ("RiderStyle2", 1);
		GUISettingss.bikeStyle[0] = PlayerPrefs.GetInt ("BikeStyle1", 0);
		GUISettingss.bikeStyle[1] = PlayerPrefs.GetInt ("BikeStyle2", 0);
		GUISettingss.helmetStyle[0] = PlayerPrefs.GetInt ("HelmetStyle1", 0);
		GUISettingss.helmetStyle[1] = PlayerPrefs.GetInt ("HelmetStyle2", 0);
		
		// Stored lists are newline-separated. If a key is missing, the string is empty and the
		// list holds one empty string rather than nothing.
		GUISettingss.trackTimeList = new System.Collections.Generic.List<System.Object>(PlayerPrefs.GetString ("TrackTimes").Split("\n"[0]));
		GUISettingss.ratedTracks = new System.Collections.Generic.List<System.Object>(PlayerPrefs.GetString ("RatedTracks", "").Split("\n"[0]));

		Analytiks.runs = PlayerPrefs.GetInt ("Runs", 0);
		// The run counter is incremented and written back on every launch.
		Analytiks.runs++;
		PlayerPrefs.SetInt ("Runs", Analytiks.runs);

		Analytiks.totalsessions = PlayerPrefs.GetInt ("TotalSessions", 0);

		int defaultLanguage = 0;
		// Compares the first 12 language names with the system language. The last match wins, no
		// match gives 0, and a saved "Language" overrides the result.
		for (int n = 0; n < 12; n++)
		{
			if (LanguageManager.langNames[n] == Application.systemLanguage.ToString())
			{
				defaultLanguage = n;
			}
		}

		GUISettingss.defaultLanguage = PlayerPrefs.GetInt ("Language", defaultLanguage);
		StartCoroutine(LanguageManager.LoadLanguage(GUISettingss.defaultLanguage));

		string defaultVersions = "Arabic,1\nChinese,1\nEnglish,1\nFrench,1\nGerman,1\nHindi,1\nItalian,1\nJapanese,1\nKorean,1\nPortuguese,1\nRussian,1\nSpanish,1";

		GUISettingss.langsVersions = PlayerPrefs.GetString("LangVersions", defaultVersions);
		// Any stored string shorter than 50 characters is replaced by the twelve-language default,
		// which gives every language version 1.
		if(GUISettingss.langsVersions.Length < 50)
		{
			GUISettingss.langsVersions = defaultVersions;
		}
		if(GUISettingss.langsVersions == null)
		{
			GUISettingss.langsVersions = defaultVersions;
		}

		// These two frames let the LoadLanguage and IdentifyIDs coroutines advance before GetText
		// is called below.
		yield return null;
		yield return null;

		if(GUISettingss.gamePad)
		{
			messageString = LanguageManager.GetText("Gamepad Interface");
		}

		// The Unlocked store skips the key check and the version fetch entirely.
		if (appStore == AppStore.Unlocked)
		{
			UIAbout.unlocked = true;
			allchecks = true;
			yield break;
			
		}
		else if (appStore == AppStore.Steam)
		{
			// Init Steam API
			bool isSteamInitialized = Steamworks.SteamAPI.Init();
			
			yield return null;
			yield return null;
			
			// Check purchase
			if (isSteamInitialized)
			{
				Debug.Log ("Steam API Initialized");
				System.UInt32 id = System.Convert.ToUInt32("000000");
				// Whether the user owns the app with this id decides unlocked. If Steam fails to
				// initialise, the game stays locked.
				UIAbout.unlocked = Steamworks.SteamApps.BIsSubscribedApp(new Steamworks.AppId_t(id));
			}
			else
			{
				Debug.Log ("Steam API not Initialized");
				UIAbout.unlocked = false;
			}
			
			// Set before the key check, so Update may release the scene while an unowned Steam
			// copy is still being checked against the saved key.
			allchecks = true;
			if (UIAbout.unlocked)
			{
				yield break;
			}
		}
		else if (appStore == AppStore.Oculus)
		{
			// Inicia la consulta del cliente a la aplicacion Oculus
			if (Application.platform == RuntimePlatform.Android)
			{
				// Oculus entitlement is asked only on Android and is answered asynchronously
				// through InitializeCallback and then OculusCheckIDCallback.
				Oculus.Platform.Core.AsyncInitialize().OnComplete(InitializeCallback); // Initializes to default app ID.
			}

			if (UIAbout.unlocked)
			{
				yield break;
			}
		}
		
		theemail = PlayerPrefs.GetString ("Email", "");
		thecode = PlayerPrefs.GetString ("KeyCode", "");
		
		yield return new WaitForSeconds(1 * Time.timeScale);
		
		// The key check runs only when the saved email is longer than 6 characters; otherwise the
		// game stays locked.
		if (theemail.Length > 6)
		{
			// The saved code is compared in turn with the codes generated for "Subscription",
			// "PayPerPlay" and gameNameKEY. The first match chooses which server address is
			// queried.
			string checkcode = UIAbout.generatePassword (theemail, "Subscription");
			WWW checkws;
			WWWForm form1;
			string[] stringRes;
			string dateString;
			string timeString;
			string[] macAddresses;
			
			checkws = null;
			stringRes = null;
			dateString = null;
			timeString = null;
			macAddresses = null;
			
			// On mobile this is a one-slot array holding null, so only the device identifier can
			// match a reply.
			macAddresses = new string[1];
			
			if (!mobile)
			{
				macAddresses = MacFinder.GetMacAddress ();
			}
			
			if (checkcode == thecode)
			{
				form1 = new WWWForm();
				form1.AddField("id", "null");
				form1.AddField("Key", thecode);
				checkws = new WWW(UIAbout.thesaddress, form1);
				
				yield return checkws;
				
				if (!string.IsNullOrEmpty(checkws.error))
				{
					theresult = "Error";
				}
				else
				{
					theresult = checkws.text;
					
					if (theresult != null && theresult != "")
					{
						// Example: a reply "a>B<br>C<br>D" becomes "a>B>C>D" and splits into
						// ["a","B","C","D"]. B is the registered device, C the date and D the
						// status.
						theresult = theresult.Replace("<br", "");
						
						stringRes = theresult.Split(">"[0]);
						theresult = stringRes[1];
						dateString = stringRes[2];
						timeString = stringRes[3];
					}
				}
				
				// A second request is made after 2 seconds only when theresult is still null after
				// the first.
				if (theresult == null)
				{
					checkws = new WWW(UIAbout.thesaddress, form1);
					
					yield return new WaitForSeconds(2 * Time.timeScale);
					
					yield return checkws;
					
					if (!string.IsNullOrEmpty(checkws.error))
					{
						theresult = "Error";
					}
					else
					{
						theresult = checkws.text;
						
						if (theresult != null && theresult != "")
						{
							theresult = theresult.Replace("<br", "");
							
							stringRes = theresult.Split(">"[0]);
							theresult = stringRes[1];
							dateString = stringRes[2];
							timeString = stringRes[3];
						}
					}
				}
				
				// An empty reply shows "not registered", and "Error" shows the validate message.
				// For a matching device, EXPIRED shows the expired message, while VALID unlocks
				// the game and stores the date. Any other non-empty device other than "Unassigned"
				// shows IntroComputer.
				if (theresult == "")
				{
					messageString = LanguageManager.GetText("IntroNotRegistered");
				}
				if (theresult == "Error")
				{
					messageString = LanguageManager.GetText("IntroValidate");
				}
				
				// The reply is upper-cased before matching, so a MAC entry matches only if
				// MacFinder returns it in upper case.
				if (Containss(macAddresses, theresult.ToUpper()) || theresult == SystemInfo.deviceUniqueIdentifier)
				{
					if (timeString == "EXPIRED")
					{
						messageString = LanguageManager.GetText("IntroExpired");
					}
				}
				
				if (Containss(macAddresses, theresult.ToUpper()) || theresult == SystemInfo.deviceUniqueIdentifier)
				{
					if (timeString == "VALID")
					{
						UIAbout.unlocked = true;
						UIAbout.expiration = dateString;
					}
				}
				
				if (theresult != null && theresult != "Error" && !Containss(macAddresses, theresult.ToUpper()) && theresult != SystemInfo.deviceUniqueIdentifier && theresult != "" && theresult != "Unassigned")
				{
					messageString = LanguageManager.GetText("IntroComputer");
				}
				
				Debug.Log ("Subscription Unlocked: " + UIAbout.unlocked.ToString());
				form1 = null;
			}
			else
			{
				// Coins are reset before the pay-per-play check. Field [2] of the reply is parsed
				// as the coin count.
				UIAbout.koins = 0;
				if (UIAbout.generatePassword (theemail, "PayPerPlay") == thecode)
				{
					form1 = new WWWForm();
					form1.AddField("id", "null");
					form1.AddField("Key", thecode);
					checkws = new WWW(UIAbout.thepaddress, form1);
					
					yield return checkws;
					
					if (!string.IsNullOrEmpty(checkws.error))
					{
						theresult = "Error";
					}
					else
					{
						theresult = checkws.text;
						
						if (theresult != null && theresult != "")
						{
							theresult = theresult.Replace("<br", "");
							
							stringRes = theresult.Split(">"[0]);
							theresult = stringRes[1];
							koins = int.Parse(stringRes[2]);
						}
					}
					
					if (theresult == null)
					{
						checkws = new WWW(UIAbout.thepaddress, form1);
						
						yield return new WaitForSeconds(2 * Time.timeScale);
						
						yield return checkws;
						
						if (!string.IsNullOrEmpty(checkws.error))
						{
							theresult = "Error";
						}
						else
						{
							theresult = checkws.text;
							
							if (theresult != null && theresult != "")
							{
								theresult = theresult.Replace("<br", "");
								
								stringRes = theresult.Split(">"[0]);
								theresult = stringRes[1];
								koins = int.Parse(stringRes[2]);
							}
						}
					}
					
					if (theresult == "")
					{
						messageString = LanguageManager.GetText("IntroNotRegistered");
					}
					if (theresult == "Error")
					{
						messageString = LanguageManager.GetText("IntroCoinsValidate");
					}
					
					if (Containss(macAddresses, theresult.ToUpper()) || theresult == SystemInfo.deviceUniqueIdentifier)
					{
						UIAbout.koins = koins;
						// For a matching device, a count below 1 shows the "coins finished"
						// message and keeps koins at 0.
						if (koins < 1)
						{
							messageString = LanguageManager.GetText("IntroCoinsFinished");
							UIAbout.koins = 0;
						}
					}
					
					if (theresult != null && theresult != "Error" && !Containss(macAddresses, theresult.ToUpper()) && theresult != SystemInfo.deviceUniqueIdentifier && theresult != "" && theresult != "Unassigned")
					{
						messageString = LanguageManager.GetText("IntroComputer");
					}
					
					Debug.Log ("Koins Unlocked: " + UIAbout.koins.ToString());
					form1 = null;
				}
				else if (UIAbout.generatePassword (theemail, gameNameKEY) == thecode)
				{
					form1 = new WWWForm();
					form1.AddField("id", "null");
					form1.AddField("Game", gameNameKEY);
					form1.AddField("Key", thecode);
					checkws = new WWW(UIAbout.themaddress, form1);
					
					yield return checkws;
					
					if (!string.IsNullOrEmpty(checkws.error))
					{
						theresult = "Error";
					}
					else
					{
						theresult = checkws.text;
					}
					
					if (theresult == null)
					{
						checkws = new WWW(UIAbout.themaddress, form1);
						
						yield return new WaitForSeconds(2 * Time.timeScale);
						
						yield return checkws;
						
						if (!string.IsNullOrEmpty(checkws.error))
						{
							theresult = "Error";
						}
						else
						{
							theresult = checkws.text;
						}
					}
					
					if (theresult == "")
					{
						messageString = LanguageManager.GetText("IntroNotRegistered");
						UIAbout.unlocked = false;
					}
					if (theresult == "Error")
					{
						UIAbout.unlocked = true;
					}
					
					if (Containss(macAddresses, theresult.ToUpper()) || theresult == SystemInfo.deviceUniqueIdentifier)
					{
						UIAbout.unlocked = true;
					}
					
					if (theresult != null && theresult != "Error" && !Containss(macAddresses, theresult.ToUpper()) && theresult != SystemInfo.deviceUniqueIdentifier && theresult != "" && theresult != "Unassigned")
					{
						messageString = LanguageManager.GetText("IntroComputer");
						UIAbout.unlocked = false;
					}
					
					form1 = null;
				}
				else
				{
					// No code type matched. The key-entry prompt appears only on stores where
					// unibill is false.
					UIAbout.unlocked = false;
					
					if (!UIAbout.unibill)
					{
						messageString = LanguageManager.GetText("IntroEmailKeyCode");
					}
				}
			}
			
			checkws = null;
			stringRes = null;
			dateString = null;
			timeString = null;
			macAddresses = null;
		}
		else
		{
			UIAbout.unlocked = false;
		}
		
		// Mobile only. Two text files are fetched, and on a network error the local values stay,
		// so the button remains hidden. checkDownload then triggers one button decision.
		if (appStore == AppStore.Mobile)
		{
			WWW www;
			www = new WWW("https://www.motorbike-site.example/" + gameNameURL + "/downloads/version.txt");
			
			yield return www;
			
			if (string.IsNullOrEmpty(www.error))
			{
				publishedversion = www.text;
			}
			
			www = new WWW("https://www.motorbike-site.example/" + gameNameURL + "/downloads/mayorversion.txt");
			
			yield return www;
			
			if (string.IsNullOrEmpty(www.error))
			{
				publmayorversion = www.text;
			}
			www = null;
			checkDownload = true;
		}
		
		allchecks = true;
	}

	public virtual void Update  () {
		// Normal release needs all of these: the sound has finished, the checks are done, the copy
		// and language loads are done, more than 7 s have passed at timeScale 1, and the load has
		// reached 0.9.
		if (GetComponent<AudioSource>().isPlaying == false && allchecks && Splash.copyDone && LanguageManager.allDone && Time.time > 7 * Time.timeScale && asyncOperation.progress >= 0.9f)
		{
			Time.timeScale = 6;
			asyncOperation.allowSceneActivation = true;
		}
		// Fallback after 15 s. It releases the scene even if the sound or the checks have not
		// finished, and first tries an offline game-key match to unlock.
		if (Time.time > 15 * Time.timeScale && Splash.copyDone && asyncOperation.progress >= 0.9f)
		{
			if (!UIAbout.unlocked && theemail.Length > 6)
			{
				if (UIAbout.generatePassword (theemail, gameNameKEY) == thecode)
				{
					UIAbout.unlocked = true;
				}
			}
			
			Time.timeScale = 6;
			asyncOperation.allowSceneActivation = true;
		}

		UpdatetInterface();
	}

	/// <summary>
	/// The message label is visible whenever messageString is non-empty. The download button is
	/// decided only once per checkDownload.
	/// </summary>
	public void UpdatetInterface () {
		if (!string.IsNullOrEmpty(messageString))
		{
			textMessage.text = messageString;
			textMessage.gameObject.SetActive(true);
		}
		else
		{
			textMessage.gameObject.SetActive (false);
		}
		
		if (checkDownload)
		{
			if (appStore == AppStore.Mobile && publmayorversion != mayorversion)
			{
				buttonDownload.GetComponentInChildren<Text> ().text = LanguageManager.GetText ("Download New Version");
				buttonDownload.gameObject.SetActive (true);
			}
			else
			{
				buttonDownload.gameObject.SetActive (false);
			}
			checkDownload = false;
		}
	}

	/// <summary>
	/// Opens the download for the current desktop or Android platform. Any other platform does
	/// nothing.
	/// </summary>
	public void OnClickButtonDownload () {
		Debug.Log ("Donwload...");
		
		if (Application.platform == RuntimePlatform.OSXPlayer)
		{
			Application.OpenURL ("https://www.motorbike-site.example/Motorbike/downloads/MacOSX/Motorbike.zip");
		}
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			Application.OpenURL ("https://www.motorbike-site.example/Motorbike/downloads/Windows/Motorbike.zip");
		}
		if (Application.platform == RuntimePlatform.LinuxPlayer)
		{
			Application.OpenURL ("https://www.motorbike-site.example/Motorbike/downloads/Linux/Motorbike.zip");
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL ("https://www.motorbike-site.example/Motorbike/downloads/Android/Motorbike.apk");
		}
	}

	/// <summary>
	/// Linear scan that returns true if any element equals palabra. An empty array gives false, and
	/// every element is checked even after a match.
	/// </summary>
	public virtual bool Containss (string[] arreglo, string palabra) {
		bool bandera;
		bandera = false;
		for (int _p = 0; _p < arreglo.Length; _p++) {
			if (arreglo [_p] == palabra) {
				bandera = true;
			}
		}

		return bandera;
	}

	// Funcion para el cliente de Oculus
	void InitializeCallback(Oculus.Platform.Message msg)
	{
		// An initialisation error is logged and the application quits.
		if(msg.IsError)
		{
			Oculus.Platform.Models.Error error = msg.GetError();
			Debug.LogErrorFormat("Oculus failed to initialize due to exception: {0}.", error);
			Application.Quit();
			return;
		}
		Oculus.Platform.Entitlements.IsUserEntitledToApplication().OnComplete(OculusCheckIDCallback);
	}
	
	void OculusCheckIDCallback(Oculus.Platform.Message msg)
	{
		// An entitlement error locks the game. allchecks becomes true either way.
		if (msg.IsError)
		{
			UIAbout.unlocked = false;
		}
		else
		{
			//user is entitled
			UIAbout.unlocked = true;
		}
		
		allchecks = true;
	}

	/// <summary>
	/// Draws only in VR. On Repaint it clears rendTexture to transparent and draws the pad label
	/// into it with an identity matrix, showing a notice when no gamepad is connected. It then
	/// resets the active render target so later drawing goes to the screen.
	/// </summary>
	public virtual void OnGUI () {
		if(!GUISettingss.vr)
		{
			return;
		}
		
		if (Event.current.type.Equals(EventType.Repaint))
		{
			// Draw in first texture: canvas1
			RenderTexture.active = rendTexture;
			
			// Clear last frame
			GL.Clear(false, true, new Color(0.0f, 0.0f, 0.0f, 0.0f));
			
			// Draw GUI matrix for post rendering into the render texture
			GUI.matrix = Matrix4x4.TRS(new Vector3(0.0f, 0.0f, 0.0f), Quaternion.AngleAxis(0f, new Vector3(0, 1, 0)), new Vector3(1.0f, 1.0f, 1.0f));
			
			if (gamepadConnected)
			{
				GUI.Label (new Rect (312, 20, 400, 60), "", styleHD);
			}
			else
			{
				GUI.Label (new Rect (312, 20, 400, 60), LanguageManager.GetText("Gamepad not connected"), styleHD);
			}
		}
		
		// Turn off rendering into texture for now
		RenderTexture.active = null;
	}
}
