// The game's own class: static settings and play state shared by the scripts.
using System.Collections.Generic;
using UnityEngine;

public static class GUISettingss
{
	// Saved settings (read by PlayIntroSound, written by GUINavegation); starting values are the saved defaults.
	public static float volumeFX = 1f;
	public static float volumeBG = 0.5f;
	public static string trackName = "01 - Basics_Bumps";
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
}
