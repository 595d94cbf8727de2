// The game's own class: the track editor's screen (IMGUI) and the state the editor's scripts share. A toolbar along the bottom
// (Help, a button for each piece of the terrain's list, Save, Open, Play, Terrain) and the save and open dialogs; with a pad
// (GUISettingss.ps3) the focus moves over the items shown and A presses one.
using System.Collections;
using System.IO;
using UnityEngine;

public class GUIEditor : MonoBehaviour
{
	public static int numOfObjects = 0;
	public static int objLen = 0;
	public static int focus = 0;
	public static bool showInstructions = false;
	public static bool restart = false;

	TerrainControl terrains;
	LineTracer tracer;
	GUINavegation navigation;
	// The track saved or opened last (the one Play plays), the name in the save dialog and the error it shows.
	string trackName = "";
	string typedName = "";
	string message = "";
	// The pad: the item A pressed this frame and the d-pad rearmed once released (one step a push); the next item drawn, and
	// whether the items drawn this frame are the toolbar's.
	int pressed;
	bool stepZero = true;
	int item;
	bool toolbar;

	// What the editor sets when it opens: a new line to draw, nothing placed, no dialog.
	public virtual void Awake()
	{
		GUISettingss.isLineEdit = true;
		GUISettingss.lineEnded = false;
		GUISettingss.retrace = false;
		GUISettingss.isTerrainLoaded = false;
		GUISettingss.isPlayStarted = false;
		GUISettingss.isCameraReady = false;
		GUISettingss.isSaving = GUISettingss.isLoading = GUISettingss.isHelping = showInstructions = false;
		GUISettingss.currentTrackPoints = new Vector3[0];
		EditHelper.selectedObjects.Clear();
		GUISettingss.isObjectInstanced = false;
		numOfObjects = 0;
	}

	public virtual void Start()
	{
		terrains = FindObjectOfType<TerrainControl>();
		tracer = FindObjectOfType<LineTracer>();
		navigation = FindObjectOfType<GUINavegation>();
		objLen = terrains.GetTerrainObjects().Length;
	}

	// The pad has the screen once the pencil hands it over (PencilControl.navRef 4) and while the pointer is hidden.
	public virtual void Update()
	{
		pressed = int.MinValue;
		if (!GUISettingss.ps3 || GUINavegation.paused || GUIMouse.show || PencilControl.navRef != 4)
			return;
		bool left = InputManager.GetButton("DPL", 1) || Input.GetAxis("Body Lean") < -0.01f;
		bool right = InputManager.GetButton("DPR", 1) || Input.GetAxis("Body Lean") > 0.01f;
		if (stepZero && (left || right))
			focus += left ? -1 : 1;
		stepZero = !left && !right;
		if (InputManager.GetButtonDown("A", 1))
			pressed = focus;
		// Up shows the pointer, to move the pieces on the track.
		if (InputManager.GetButtonDown("DPU", 1) && GUISettingss.lineEnded && !GUISettingss.isSaving && !GUISettingss.isLoading)
			GUIMouse.show = true;
	}

	public virtual void OnGUI()
	{
		if (GUISettingss.isTakingImage)
			return;
		toolbar = !GUISettingss.isSaving && !GUISettingss.isLoading;
		item = toolbar ? -1 : 0;
		int first = item;
		if (GUISettingss.isSaving)
		{
			typedName = GUI.TextField(new Rect(Screen.width * 0.5f - 150f, 100f, 300f, 40f), typedName);
			GUI.Label(new Rect(Screen.width * 0.5f - 150f, 150f, 300f, 40f), message);
			if (Item(LanguageManager.GetText("Cancel")))
				GUISettingss.isSaving = false;
			if (Item(LanguageManager.GetText("Save")))
				StartCoroutine(Save());
		}
		else if (GUISettingss.isLoading)
		{
			if (Item(LanguageManager.GetText("Cancel")))
				GUISettingss.isLoading = false;
			foreach (string name in GUISettingss.customTrackList)
				if (Item(name))
					Open(name);
		}
		else
		{
			if (Item(LanguageManager.GetText("Help")))
				showInstructions = GUISettingss.isHelping = !GUISettingss.isHelping;
			GUI.enabled = GUISettingss.lineEnded;
			// A piece button answers while held: one piece is taken, and carried until it is released (isObjectInstanced).
			for (int i = 0; i < objLen; i++)
				if (Item(LanguageManager.GetText(terrains.GetTerrainObjects()[i].name), true) && !GUISettingss.isObjectInstanced)
					Place(i);
			if (Item(LanguageManager.GetText("Save")))
			{
				typedName = trackName;
				message = "";
				GUISettingss.isSaving = true;
			}
			GUI.enabled = true;
			if (Item(LanguageManager.GetText("Open")))
				GUISettingss.isLoading = true;
			GUI.enabled = trackName != "";
			if (Item(LanguageManager.GetText("Play")))
			{
				GUISettingss.trackType = Track.CUSTOM_TYPE;
				GUISettingss.trackName = trackName;
				UIAbout.coincharged = false;
				Application.LoadLevel("Game");
			}
			GUI.enabled = GUISettingss.lineEnded;
			if (Item(LanguageManager.GetText("Terrain")))
			{
				// The chosen terrain is built first, then each press builds the next.
				if (GUISettingss.isTerrainLoaded)
					GUISettingss.selectedTerrain = (GUISettingss.selectedTerrain + 1) % terrains.terrains.Length;
				terrains.ActivateTerrain(GUISettingss.selectedTerrain);
				GUISettingss.isTerrainLoaded = true;
			}
			GUI.enabled = true;
		}
		if (GUISettingss.isHelping)
			GUI.Box(new Rect(Screen.width * 0.5f - 300f, 100f, 600f, 300f), LanguageManager.GetText("EditorHelp"));
		focus = System.Math.Clamp(focus, first, item - 1);
		// In VR the screen draws the navigation bar, as the HUD does in Game.
		if (GUISettingss.vr && Event.current.type == EventType.Repaint)
			navigation.OnGUItoTex();
	}

	// The next item: a button (or a repeat button) in the toolbar along the bottom (where a piece dropped is deleted) or in the
	// dialog's column, pressed by a click or by A while focused; A's press is taken once, by the first OnGUI pass of the frame.
	bool Item(string text, bool repeat = false)
	{
		int index = item++;
		float width = Screen.width / (objLen + 5f);
		Rect rect = toolbar ? new Rect((index + 1) * width, Screen.height - 84f, width, 84f) : new Rect(Screen.width * 0.5f - 150f, 200f + 50f * index, 300f, 45f);
		bool padPressed = pressed == index && GUI.enabled;
		if (padPressed)
			pressed = int.MinValue;
		bool pressedNow = (repeat ? GUI.RepeatButton(rect, text) : GUI.Button(rect, text)) || padPressed;
		if (GUISettingss.ps3 && focus == index)
			GUI.SelectionGrid(rect, 0, new string[] { text }, 1);
		return pressedNow;
	}

	// A new piece of the terrain's list under the pointer, named as the game names pieces and selected alone: it follows the mouse,
	// or the pointer shown for the pad, until the button is released.
	void Place(int index)
	{
		GameObject prefab = terrains.GetTerrainObjects()[index];
		if (GUISettingss.ps3)
			GUIMouse.show = true;
		Vector3 pointer = GUISettingss.ps3 ? (Vector3)GUIMouse.pos : Input.mousePosition;
		pointer.z = Camera.main.WorldToScreenPoint(Vector3.zero).z;
		Vector3 at = Camera.main.ScreenToWorldPoint(pointer);
		GameObject piece = Instantiate(prefab, new Vector3(at.x, at.y, 0f), Quaternion.identity);
		piece.name = prefab.name + "-" + index + "-" + ++numOfObjects;
		EditHelper.selectedObjects.Clear();
		EditHelper.selectedObjects.Add(piece);
		GUISettingss.isObjectInstanced = true;
	}

	// Saves the custom track under the name typed, spaces made '_' as the game names its files: the line, the terrain, the pieces
	// and an image of the track taken without the screens. A name that Track refuses shows its error and saves nothing.
	IEnumerator Save()
	{
		GUISettingss.isTakingImage = true;
		yield return new WaitForEndOfFrame();
		Texture2D image = new Texture2D(Screen.width, Screen.height);
		image.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
		GUISettingss.isTakingImage = false;
		GameObject[] pieces = GameObject.FindGameObjectsWithTag("TrackObject");
		bool[] dynamics = new bool[pieces.Length];
		for (int i = 0; i < pieces.Length; i++)
			dynamics[i] = pieces[i].GetComponent<TrackElementControl>().isDynamic;
		Track track = new Track(typedName.Replace(" ", "_"), Track.CUSTOM_TYPE);
		track.trackLine = GUISettingss.currentTrackPoints;
		track.terrainIndex = GUISettingss.selectedTerrain;
		track.imageData = image.EncodeToPNG();
		track.author = "";
		track.SetObstacles(pieces, dynamics);
		try
		{
			track.SaveCustomTrack();
		}
		catch (IOException e)
		{
			message = LanguageManager.GetText(e.Message);
			yield break;
		}
		GUISettingss.customTrackList = System.Array.ConvertAll(TrackRepository.Instance.GetCustomTrackList(), n => n.Replace("_", " "));
		trackName = typedName;
		GUISettingss.isSaving = false;
	}

	// Opens a saved custom track into the editor as the game loads a track (LevelControl.RecreateScene): its line handed to the
	// line tracer, its terrain built, its pieces placed under their saved names and numbered on after the highest.
	void Open(string name)
	{
		Track track = new Track(name.Replace(" ", "_"), Track.CUSTOM_TYPE);
		if (!track.LoadCustomTrack())
			return;
		foreach (GameObject old in GameObject.FindGameObjectsWithTag("TrackObject"))
			Destroy(old);
		EditHelper.selectedObjects.Clear();
		GUISettingss.currentTrackPoints = track.trackLine;
		tracer.SetPoints();
		GUISettingss.selectedTerrain = track.terrainIndex;
		terrains.ActivateTerrain(track.terrainIndex);
		GUISettingss.isTerrainLoaded = true;
		numOfObjects = 0;
		foreach (TrackObstacle obstacle in track.GetObstaclesArray())
		{
			string[] parts = obstacle.name.Split('*')[0].Split('-');
			GameObject piece = Instantiate(terrains.GetTerrainObjects()[int.Parse(parts[1])], new Vector3(obstacle.position[0], obstacle.position[1], obstacle.position[2]), Quaternion.Euler(obstacle.rotation[0], obstacle.rotation[1], obstacle.rotation[2]));
			piece.name = obstacle.name;
			piece.GetComponent<TrackElementControl>().isCreated = false;
			if (!obstacle.isDynamic)
				piece.GetComponent<TrackElementControl>().ChangeBehavior();
			numOfObjects = System.Math.Max(numOfObjects, int.Parse(parts[2]));
		}
		trackName = name;
		GUISettingss.isLoading = false;
	}
}
