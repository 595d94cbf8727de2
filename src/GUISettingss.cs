// The game's own class: static settings and play state shared by the scripts; and the Settings scene's screen (IMGUI), where
// the track, the mode, the options, and each player's bike, rider, helmet and styles are chosen.
using System.Collections.Generic;
using UnityEngine;

public class GUISettingss : MonoBehaviour
{
	// Saved settings (read by PlayIntroSound, written by GUINavegation); starting values are the saved defaults.
	public static float volumeFX = 1f;
	public static float volumeBG = 0.5f;
	public static string trackName = "01 - Basics Bumps";
	public static int trackType = 0;
	public static int selectedTerrain = 0;
	public static bool showInstructions = true;
	public static bool showControls = true;
	public static bool invertControls = false;
	public static bool horizControls = true;
	public static bool analogControl = false;
	public static bool nightMode = false;
	public static bool fasterRender = false;
	public static bool decorate = true;
	public static bool classicControl = false;
	public static bool showNavBar = true;
	public static int gameMode = 0;
	public static bool multiplayer = false;
	public static int defaultLanguage = 0;
	public static string langsVersions = "Arabic,1\nChinese,1\nEnglish,1\nFrench,1\nGerman,1\nHindi,1\nItalian,1\nJapanese,1\nKorean,1\nPortuguese,1\nRussian,1\nSpanish,1";

	// Per player (index 0 is player 1, 1 is player 2).
	public static int[] pilot = new int[] { 0, 1 };
	public static int[] bike = new int[] { 0, 1 };
	public static int[] helmet = new int[] { 1, 1 };
	public static int[] riderStyle = new int[] { 0, 1 };
	public static int[] bikeStyle = new int[] { 0, 0 };
	public static int[] helmetStyle = new int[] { 0, 0 };

	// Devices and modes.
	public static bool vr = false;
	public static bool ps3 = false;
	public static bool gamePad = false;
	public static bool replay = true;

	// Track lists and times.
	public static string[] trackList = new string[0];
	public static string[] onlineTrackList = new string[0];
	public static string[] ps3TrackList = new string[0];
	public static string[] customTrackList = new string[0];
	public static int listIndex = 0;
	public static List<object> trackTimeList = new List<object>();
	public static List<object> ratedTracks = new List<object>();
	// The online track's download state is kept by TrackDownloader (isTrackLoaded); true when there is no downloader.
	public static bool isOnlineTrackLoaded => TrackDownloader.GetInstance()?.isTrackLoaded != false;
	public static bool disabled = false;
	public static bool startNewGame = false;
	public static bool firstTime = true;

	// Play state.
	public static bool canPlay = true;
	public static bool isPlayStarted = false;
	public static bool isPlayStarted2 = false;
	public static bool isCameraReady = false;
	public static bool isCameraReady2 = false;
	public static bool isEndReached = false;
	public static bool isOnReplay = false;
	public static bool isPilotCrashed = false;
	public static bool isPilot2Crashed = false;
	public static bool isGhostByke = false;
	public static bool isTrackOfNewVersion = false;
	public static bool isTakingImage = false;
	public static Vector3 checkpoint = Vector3.zero;
	public static Quaternion checkpointR = Quaternion.identity;
	public static Vector3 checkpoint2 = Vector3.zero;
	public static Quaternion checkpointR2 = Quaternion.identity;
	public static List<object> checkpoints = new List<object>();
	public static List<object> checkpoints2 = new List<object>();

	// Editor state.
	public static Vector3[] currentTrackPoints = new Vector3[0];
	public static bool isLineEdit = false;
	public static bool lineEnded = false;
	public static bool retrace = false;
	public static bool isObjectInstanced = false;
	public static bool isSaving = false;
	public static bool isLoading = false;
	public static bool isLoadingFiles = false;
	public static bool isTerrainLoaded = false;
	public static bool isHelping = false;
	public static float currentTotalWeight = 0f;

	// Sizes and limits of the world, in world units.
	public static float blockSize = 160f;
	public static float lineWidth = 80f;
	public static float maxLineHeight = 500f;
	public static float maxCubeHeight = 500f;
	public static float deltaObjectPos = 20f;
	public static float limCamPosX = 2150f;
	public static float limCamPosY = 500f;
	public static float maxCamPosZ = -3000f;
	public static float minCamPosZ = -300f;
	public static float cameraSpeed = 1000f;
	public static float birdLimitX = 2500f;
	public static float birdLimitY = 800f;
	public static float birdLimitZ = 1000f;
	public static int widthLimit = 1024;

	// The screen: the type of the track list shown (0 built-in, 1 online, 2 custom), at first the current track's.
	int listType = trackType;
	// The names of each player's choices, in the order of choices in OnGUI.
	static readonly string[] choiceNames = { "Bike", "Bike Style", "Rider", "Rider Style", "Helmet", "Helmet Style" };
	// The navigation bar, which the screen draws in VR.
	GUINavegation navigation;

	public virtual void Start()
	{
		navigation = FindObjectOfType<GUINavegation>();
	}

	static Rect Row(float x, float width, int row)
	{
		return new Rect(x, 80 + 35 * row, width, 30);
	}

	public virtual void OnGUI()
	{
		// Choosing a track of the list sets the track that the bar's Game button plays.
		listType = GUI.SelectionGrid(Row(20, 360, 0), listType, new string[] { LanguageManager.GetText("Built-in Tracks"), LanguageManager.GetText("Online Tracks"), LanguageManager.GetText("Custom Tracks") }, 3);
		string[] names = listType == 0 ? trackList : listType == 1 ? onlineTrackList : customTrackList;
		int selected = listType == trackType ? System.Array.IndexOf(names, trackName) : -1;
		int chosen = GUI.SelectionGrid(new Rect(20, 115, 360, 35 * names.Length), selected, names, 1);
		if (chosen != selected)
		{
			trackType = listType;
			listIndex = chosen;
			trackName = names[chosen];
		}

		gameMode = GUI.SelectionGrid(Row(400, 360, 0), gameMode, new string[] { LanguageManager.GetText("One Player"), LanguageManager.GetText("Two Players"), LanguageManager.GetText("Ghost Race") }, 3);
		multiplayer = gameMode != 0;
		// A terrain chosen is the one the next Game builds (TerrainControl takes selectedTerrain while firstTime is set); once a
		// Game has built it, none is shown chosen, as the next Game builds the track's own.
		int shown = firstTime ? selectedTerrain : -1;
		int terrain = GUI.SelectionGrid(Row(400, 360, 1), shown, new string[] { LanguageManager.GetText("Mountain Chain"), LanguageManager.GetText("Desert Dunes"), LanguageManager.GetText("Mountain Path"), LanguageManager.GetText("Wood Track") }, 4);
		if (terrain != shown)
		{
			selectedTerrain = terrain;
			firstTime = true;
		}
		nightMode = GUI.Toggle(Row(400, 360, 2), nightMode, LanguageManager.GetText("Night Mode"));
		decorate = GUI.Toggle(Row(400, 360, 3), decorate, LanguageManager.GetText("Decorate"));
		replay = GUI.Toggle(Row(400, 360, 4), replay, LanguageManager.GetText("Replay"));
		showControls = GUI.Toggle(Row(400, 360, 5), showControls, LanguageManager.GetText("Show Controls"));
		invertControls = GUI.Toggle(Row(400, 360, 6), invertControls, LanguageManager.GetText("Invert Controls"));
		horizControls = GUI.Toggle(Row(400, 360, 7), horizControls, LanguageManager.GetText("Horizontal Controls"));
		analogControl = GUI.Toggle(Row(400, 360, 8), analogControl, LanguageManager.GetText("Analog Control"));
		classicControl = GUI.Toggle(Row(400, 360, 9), classicControl, LanguageManager.GetText("Classic Control"));
		showNavBar = GUI.Toggle(Row(400, 360, 10), showNavBar, LanguageManager.GetText("Navigation Bar"));

		// A click steps a choice to the next, after the last back to the first: four of each, and the helmet's 0 is none.
		int[][] choices = { bike, bikeStyle, pilot, riderStyle, helmet, helmetStyle };
		for (int p = 0; p < 2; p++)
		{
			GUI.Label(Row(780 + 200 * p, 180, 0), LanguageManager.GetText("Player " + (p + 1)));
			for (int c = 0; c < choices.Length; c++)
			{
				int first = c == 4 ? 0 : 1;
				if (GUI.Button(Row(780 + 200 * p, 180, c + 1), LanguageManager.GetText(choiceNames[c]) + " " + (choices[c][p] + first)))
				{
					choices[c][p] = (choices[c][p] + 1) % (5 - first);
				}
			}
		}
		// In VR the screen draws the navigation bar, as the HUD does in Game.
		if (vr && Event.current.type == EventType.Repaint)
			navigation.OnGUItoTex();
	}
}
