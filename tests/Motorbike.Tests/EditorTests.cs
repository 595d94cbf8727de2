using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Job 13: the track editor, through the example's Editor scene, its screen and the game's own editor scripts, driven by the mouse
// and the pad.
public class EditorTests : System.IDisposable
{
	public EditorTests()
	{
		GameRun.NewHome();
		Host.LoadScene("Editor");
		Host.RunFrames(2);
	}

	// The pad found in a test is forgotten after it.
	public void Dispose()
	{
		InputManager.iDSet = false;
		InputManager.ctrlID1 = 0;
	}

	// The pointer (in pixels) over a world point of the track's plane.
	static Vector3 Screen(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f)); }

	static void Mouse(Vector3 at, bool down, int frames = 1)
	{
		Input.SetMouse(at, 0, down);
		Host.RunFrames(frames);
	}

	// Draws the line with the mouse from left to right over a bump.
	static void DrawLine()
	{
		Mouse(Screen(-1500f, 0f), true);
		for (float x = -1500f; x <= 1500f; x += 50f) Mouse(Screen(x, 100f * Mathf.Sin(x / 300f)), true);
		Mouse(Screen(1500f, 0f), false, 2);
	}

	// Unity's IMGUI runs OnGUI more than once a frame: a second pass of the editor's screen after the frame's own.
	static void SecondPass()
	{
		Object.FindObjectOfType<GUIEditor>()?.OnGUI();
	}

	// Presses a piece's button on the editor's toolbar with the mouse, held for two frames of two OnGUI passes (the repeat button
	// answers each): one numbered clone of the terrain's piece, selected, which follows the pointer until the button is released.
	static GameObject Spawn(string prefabName, float x)
	{
		Input.SetMouse(new Vector3(x, 50f, 0f), 0, true);
		for (int pass = 0; pass < 4; pass++) GUIHost.Click(LanguageManager.GetText(prefabName));
		for (int frame = 0; frame < 2; frame++)
		{
			Host.RunFrames(1);
			SecondPass();
		}
		return Assert.Single(EditHelper.selectedObjects);
	}

	// Drags with the button held to the pointer position, then releases it there.
	static void Drop(Vector3 at)
	{
		Mouse(at, true, 3);
		Mouse(at, false);
	}

	static Vector3 Point(int i) { return GUISettingss.currentTrackPoints[i]; }

	// Ctrl held while each key is pressed in turn, a frame each.
	static void Ctrl(params KeyCode[] keys)
	{
		Input.SetKey(KeyCode.LeftControl, true);
		foreach (KeyCode key in keys)
		{
			Input.SetKey(key, true);
			Host.RunFrames(1);
			Input.SetKey(key, false);
		}
		Input.SetKey(KeyCode.LeftControl, false);
	}

	[Fact]
	public void LineIsDrawnAndObstaclesArePlacedCopiedAndDeletedWithTheMouse()
	{
		DrawLine();

		Assert.True(GUISettingss.lineEnded);
		Vector3[] points = GUISettingss.currentTrackPoints;
		Assert.True(points.Length > 50, "points: " + points.Length);
		Assert.Equal(GameObject.Find("StartPoint").transform.position, points[0]);
		Assert.Equal(GameObject.Find("EndPoint").transform.position, points[points.Length - 1]);
		for (int i = 1; i < points.Length; i++) Assert.True(points[i].x > points[i - 1].x);

		// The terrain chosen on the editor's screen is built along the line.
		GUIHost.Click(LanguageManager.GetText("Terrain"));
		Host.RunFrames(2);
		Assert.True(GUISettingss.isTerrainLoaded);

		// Dropped just under the line, the piece snaps onto its nearest point and stays there.
		Vector3 spot = Screen(Point(30).x + 5f, Point(30).y - 30f);
		GameObject piece = Spawn("Box", spot.x);
		string name = piece.name;
		Drop(spot);
		Host.RunSeconds(2.5f, 0.25f);
		Assert.Equal(Point(30), piece.transform.position);
		Assert.Equal(name, piece.name);

		// Ctrl+C, Ctrl+V: a second piece, selected, with the next number.
		Ctrl(KeyCode.C, KeyCode.V);
		Host.RunFrames(2);
		GameObject[] pieces = GameObject.FindGameObjectsWithTag("TrackObject");
		Assert.Equal(2, pieces.Length);
		GameObject copy = Assert.Single(EditHelper.selectedObjects);
		Assert.Equal(name.Substring(0, name.LastIndexOf('-') + 1) + "2", copy.name);

		// A piece pressed on and dropped on the toolbar strip at the bottom is deleted.
		Mouse(Screen(Point(30).x, Point(30).y), true);
		Drop(new Vector3(spot.x, 40f, 0f));
		Host.RunFrames(1);
		Assert.Single(GameObject.FindGameObjectsWithTag("TrackObject"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PieceStillHeldWhenTheEditorIsLeftLetsTheNextEditorTakeOne()
	{
		DrawLine();
		Spawn("Box", 300f);
		GUIHost.Click(LanguageManager.GetText("Settings"));
		Assert.True(Scenes.RunUntilLoaded("Settings", 1f));
		GUIHost.Click(LanguageManager.GetText("Editor"));
		Assert.True(Scenes.RunUntilLoaded("Editor", 1f));
		Host.RunFrames(2);
		DrawLine();
		Spawn("Box", 300f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PieceHeldAboveTheLineTurnsIn22_5DegreeStepsAndSnapsToTheGridWithCtrl()
	{
		DrawLine();

		// Turned by 30 and 35 degrees (the toolbar's rotate button), each is held above the line and dropped there.
		float[] turns = { 30f, 35f }, expected = { 22.5f, 45f };
		for (int i = 0; i < 2; i++)
		{
			GameObject piece = Spawn("Box", 0f);
			piece.GetComponent<TrackElementControl>().AddRotation(-turns[i]);
			Drop(Screen(Point(20 + 20 * i).x, Point(20 + 20 * i).y + 150f));
			Assert.Equal(expected[i], piece.transform.eulerAngles.z, 3);
		}

		// With Ctrl held it lands on the nearest point of the 25-unit grid, on either side of zero (below zero, once in the near half
		// of a cell, once in the far half); without, where the pointer left it.
		foreach (Vector3 at in new[] { Screen(Point(60).x + 7f, Point(60).y + 163f), Screen(Point(38).x + 3f, Point(38).y + 60f), Screen(Point(38).x - 10f, Point(38).y + 80f) })
		{
			GameObject free = Spawn("Box", at.x);
			Drop(at);
			Input.SetKey(KeyCode.LeftControl, true);
			GameObject snapped = Spawn("Box", at.x);
			Drop(at);
			Input.SetKey(KeyCode.LeftControl, false);
			Vector3 p = snapped.transform.position, f = free.transform.position;
			Assert.True(Vector3.Distance(new Vector3((float)System.Math.Round(f.x / 25f) * 25f, (float)System.Math.Round(f.y / 25f) * 25f, 0f), p) < 1e-3f, "at " + p + " from " + f);
			Assert.True(Vector3.Distance(f, p) > 1f, "at " + p + " from " + f);
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PiecesTakenOutOfAGroupWithShiftStayWhereTheyAreWhenTheGroupMoves()
	{
		DrawLine();
		GameObject[] boxes = new GameObject[3];
		int[] at = { 20, 30, 45 };
		for (int i = 0; i < 3; i++)
		{
			boxes[i] = Spawn("Box", 600f);
			Drop(Screen(Point(at[i]).x, Point(at[i]).y));
		}
		Ctrl(KeyCode.A);
		Host.RunFrames(1);

		// Shift and a click take the last box out of the group, then the second (one box left); the last then joins the first.
		Input.SetKey(KeyCode.LeftShift, true);
		foreach (int i in new[] { 2, 1, 2 })
		{
			Vector3 box = Screen(boxes[i].transform.position.x, boxes[i].transform.position.y);
			Mouse(box, true);
			Mouse(box, false);
			Assert.True(Vector3.Distance(Point(at[1]), boxes[1].transform.position) < 0.01f, "at " + boxes[1].transform.position);
		}
		Input.SetKey(KeyCode.LeftShift, false);
		Assert.Equal(new[] { boxes[0], boxes[2] }, EditHelper.selectedObjects);
		Assert.True(Vector3.Distance(Point(at[2]), boxes[2].transform.position) < 0.01f, "at " + boxes[2].transform.position);

		// The group held a second and dragged 100 to the right.
		Vector3 centre = (Point(at[0]) + Point(at[2])) * 0.5f;
		Mouse(Screen(centre.x, centre.y), true, 12);
		Drop(Screen(centre.x + 100f, centre.y));
		Assert.Equal(Point(at[0]).x + 100f, boxes[0].transform.position.x, 2);
		Assert.True(Vector3.Distance(Point(at[1]), boxes[1].transform.position) < 0.01f, "at " + boxes[1].transform.position);
		Assert.Empty(Host.errors);
	}

	// A bridge from the toolbar dropped on the line at point 30, then its far end pressed and dragged along the line to point 37.
	static GameObject PlaceBridge()
	{
		DrawLine();
		Vector3 spot = Screen(Point(30).x, Point(30).y - 30f);
		GameObject bridge = Spawn("Bridge", spot.x);
		Mouse(spot, true, 3);
		Mouse(spot, false, 2);
		GameObject far = GameObject.Find("Ex-Bridge_Out");
		Mouse(Camera.main.WorldToScreenPoint(far.transform.position), true);
		Drop(Screen(Point(37).x, Point(37).y));
		Host.RunSeconds(2.5f, 0.25f);
		return bridge;
	}

	[Fact]
	public void BridgeIsBuiltBetweenItsTwoEnds()
	{
		GameObject bridge = PlaceBridge();
		Assert.Equal(Point(30), bridge.transform.position);

		// The far end's distance is kept at 26.6 + a whole number of 52-unit steps, and written in the near end's name.
		Vector3 end = GameObject.Find("Ex-Bridge_Out").transform.position;
		float distance = Vector3.Distance(bridge.transform.position, end);
		Assert.Equal(26.6f + 52f * 5, distance, 2);
		Assert.Equal(bridge.name.Split('*')[0] + "*" + end.x + "*" + end.y + "*" + end.z + "*1", bridge.name);

		// Planks hinged one to the next, from the near end's body to the far end's.
		BridgeBuilder builder = bridge.GetComponent<BridgeBuilder>();
		HingeJoint[] first = builder.pointA.GetChild(0).GetComponents<HingeJoint>(), last = builder.pointA.GetChild(builder.pointA.childCount - 1).GetComponents<HingeJoint>();
		Assert.Equal(Mathf.FloorToInt(distance / 51.5f) + 1, builder.pointA.childCount);
		Assert.Equal(builder.pointA.parent.GetComponent<Rigidbody>(), first[0].connectedBody);
		Assert.Equal(builder.pointB.parent.GetComponent<Rigidbody>(), last[1].connectedBody);
		Assert.Empty(Host.errors);
	}

	// Saves the track from the screen's save dialog under the name typed.
	static void Save(string name)
	{
		GUIHost.Click(LanguageManager.GetText("Save"));
		Host.RunFrames(1);
		GUIHost.Type(name);
		GUIHost.Click(LanguageManager.GetText("Save"));
		Host.RunFrames(3);
	}

	[Fact]
	public void TrackMadeOnTheScreenIsSavedListedAndPlayed()
	{
		DrawLine();
		GUIHost.Click(LanguageManager.GetText("Terrain"));
		GUIHost.Click(LanguageManager.GetText("Terrain"));
		Host.RunFrames(2);
		Assert.Equal(1, GUISettingss.selectedTerrain);

		// Two pieces from the toolbar dropped on the line; the box is then moved along it.
		GameObject box = Spawn("Box", 600f);
		Drop(Screen(Point(20).x, Point(20).y));
		GameObject ramp = Spawn("Ramp", 600f);
		Drop(Screen(Point(45).x, Point(45).y));
		Mouse(Screen(Point(20).x, Point(20).y - 10f), true);
		Drop(Screen(Point(30).x, Point(30).y - 10f));
		Assert.Equal(new[] { "Box-2-1", "Ramp-1-2" }, new[] { box.name, ramp.name });
		Assert.Equal(Point(30), box.transform.position);

		Save("Hill Climb");
		Assert.False(GUISettingss.isSaving);
		Assert.True(File.Exists(new Track().GetCustomDirectoryPath() + "/Hill_Climb.trk"));
		Assert.Equal(new[] { "Hill Climb" }, GUISettingss.customTrackList);

		GUIHost.Click(LanguageManager.GetText("Play"));
		Assert.True(Scenes.RunUntilLoaded("Game", 1f));
		Host.RunSeconds(1f);
		Assert.Equal("Hill Climb", GUISettingss.trackName);
		Assert.Equal(1, GameObject.Find("Terrains").GetComponent<TerrainControl>().GetTerrainIndex());
		Assert.Equal(Point(30).x, GameObject.Find("Box-2-1").transform.position.x);
		Assert.Equal(Point(45).x, GameObject.Find("Ramp-1-2").transform.position.x);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void NameThatTrackRefusesShowsTheErrorAndSavesNothing()
	{
		DrawLine();
		Save("../x");

		Assert.True(GUISettingss.isSaving);
		Assert.Contains(LanguageManager.GetText("Invalid track name"), GUIHost.Texts);
		string custom = new Track().GetCustomDirectoryPath();
		Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(custom), "*", SearchOption.AllDirectories));
		Assert.Empty(GUISettingss.customTrackList);
	}

	[Fact]
	public void SavedTrackOpensBackWithItsLineAndPiecesAndAGroupMovedBridgeKeepsItsFarEnd()
	{
		GameObject bridge = PlaceBridge(), far = GameObject.Find("Ex-Bridge_Out");

		// Ctrl+A, then the group held a second and dragged 100 to the right.
		Ctrl(KeyCode.A);
		Host.RunFrames(1);
		Vector3 centre = (bridge.transform.position + far.transform.position) * 0.5f;
		Mouse(Screen(centre.x, centre.y), true, 12);
		Drop(Screen(centre.x + 100f, centre.y));
		Vector3 near = bridge.transform.position, end = far.transform.position;
		Assert.Equal(Point(30).x + 100f, near.x, 2);
		Vector3[] line = GUISettingss.currentTrackPoints;
		Save("Bridge Track");

		Host.LoadScene("Editor");
		Host.RunFrames(2);
		GUIHost.Click(LanguageManager.GetText("Open"));
		Host.RunFrames(1);
		GUIHost.Click("Bridge Track");
		Host.RunSeconds(2.5f, 0.25f);
		Assert.Equal(line, GUISettingss.currentTrackPoints);
		Assert.True(GUISettingss.lineEnded && GUISettingss.isTerrainLoaded);
		Assert.Equal(1, GUIEditor.numOfObjects);
		Assert.True(Vector3.Distance(near, GameObject.Find(bridge.name).transform.position) < 0.01f);
		Assert.True(Vector3.Distance(end, GameObject.Find("Ex-Bridge_Out").transform.position) < 0.01f, "far end at " + GameObject.Find("Ex-Bridge_Out").transform.position);

		// A longer smoothing (the line tracer's inspector value) smooths the opened line again: its points stay where they are along x.
		Object.FindObjectOfType<LineTracer>().movAvgLength = 5;
		Host.RunFrames(1);
		Assert.Equal(line.Select(p => p.x), GUISettingss.currentTrackPoints.Select(p => p.x));
		Assert.Empty(Host.errors);
	}

	// A pad button or axis (player 1's) held for a frame (in the Editor, with a second pass of its screen), then let go for a frame.
	static void Pad(string name, float value = 1f)
	{
		Input.SetButton(name, true);
		Input.SetAxis(name, value);
		Host.RunFrames(1);
		SecondPass();
		Input.SetButton(name, false);
		Input.SetAxis(name, 0f);
		Host.RunFrames(1);
	}

	[Fact]
	public void PadUserOpensTheEditorFromThePauseBarAndPlacesAPieceThroughTheFocus()
	{
		GameRun.NewHome();
		Input.SetJoystickNames("DUALSHOCK 4 Wireless Controller");
		GameRun.StartToGame();
		// Y pauses the Game; on the pause bar the d-pad steps right twice to Editor and A opens it.
		Pad("joystick button 3 - 1");
		Pad("8th axis - 1");
		Pad("8th axis - 1");
		Pad("joystick button 1 - 1");
		Assert.True(Scenes.RunUntilLoaded("Editor", 1f));
		Host.RunFrames(2);
		Assert.False(GUINavegation.paused);
		Assert.Equal(6f, Time.timeScale);

		// The pencil drawn right with A held; once the line ends the focus is on Terrain, then four steps left on the last piece.
		Input.SetButton("joystick button 1 - 1", true);
		Input.SetAxis("X axis - 1", 1f);
		Host.RunFrames(3);
		Input.SetButton("joystick button 1 - 1", false);
		Input.SetAxis("X axis - 1", 0f);
		Host.RunFrames(2);
		Assert.True(GUISettingss.lineEnded);
		Pad("joystick button 1 - 1");
		Assert.True(GUISettingss.isTerrainLoaded);
		Assert.Equal(0, GUISettingss.selectedTerrain);
		for (int i = 0; i < 4; i++) Pad("8th axis - 1", -1f);
		Pad("joystick button 1 - 1");
		GameObject[] pieces = GameObject.Find("Terrains").GetComponent<TerrainControl>().GetTerrainObjects();
		Assert.Equal(pieces[pieces.Length - 1].name + "-" + (pieces.Length - 1) + "-1", Assert.Single(EditHelper.selectedObjects).name);
		Assert.True(GUIMouse.show);
		Assert.Empty(Host.errors);
	}
}
