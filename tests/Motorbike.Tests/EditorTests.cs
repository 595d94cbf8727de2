using UnityEngine;
using Xunit;

// Job 13: the track editor, through the example's Editor scene and the game's own editor scripts, driven by the mouse.
public class EditorTests
{
	public EditorTests()
	{
		GameRun.NewHome();
		Host.LoadScene("Editor");
		Host.RunFrames(2);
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

	// What the editor's toolbar (GUIEditor's screen, not in the project) does when a piece is pressed there: a numbered clone of the
	// terrain's prefab, selected, which follows the pointer until the button is released.
	static GameObject Spawn(string prefabName, float x)
	{
		Mouse(new Vector3(x, 50f, 0f), true);
		GameObject[] prefabs = GameObject.Find("Terrains").GetComponent<TerrainControl>().GetTerrainObjects();
		int index = System.Array.FindIndex(prefabs, p => p.name == prefabName);
		GameObject piece = Object.Instantiate(prefabs[index], Camera.main.ScreenToWorldPoint(new Vector3(x, 50f, 3000f)), Quaternion.identity);
		piece.name = prefabName + "-" + index + "-" + ++GUIEditor.numOfObjects;
		EditHelper.selectedObjects.Add(piece);
		return piece;
	}

	// Drags with the button held to the pointer position, then releases it there.
	static void Drop(Vector3 at)
	{
		Mouse(at, true, 3);
		Mouse(at, false);
	}

	static Vector3 Point(int i) { return GUISettingss.currentTrackPoints[i]; }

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
		GameObject.Find("Terrains").GetComponent<TerrainControl>().ActivateTerrain(0);
		GUISettingss.isTerrainLoaded = true;
		Host.RunFrames(2);

		// Dropped just under the line, the piece snaps onto its nearest point and stays there.
		Vector3 spot = Screen(Point(30).x + 5f, Point(30).y - 30f);
		GameObject piece = Spawn("Box", spot.x);
		string name = piece.name;
		Drop(spot);
		Host.RunSeconds(2.5f, 0.25f);
		Assert.Equal(Point(30), piece.transform.position);
		Assert.Equal(name, piece.name);

		// Ctrl+C, Ctrl+V: a second piece, selected, with the next number.
		Input.SetKey(KeyCode.LeftControl, true);
		Input.SetKey(KeyCode.C, true);
		Host.RunFrames(1);
		Input.SetKey(KeyCode.C, false);
		Input.SetKey(KeyCode.V, true);
		Host.RunFrames(1);
		Input.SetKey(KeyCode.V, false);
		Input.SetKey(KeyCode.LeftControl, false);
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

		// With Ctrl held it lands on the 25-unit grid; without, where the pointer left it.
		Vector3 at = Screen(Point(60).x + 7f, Point(60).y + 163f);
		GameObject free = Spawn("Box", at.x);
		Drop(at);
		Input.SetKey(KeyCode.LeftControl, true);
		GameObject snapped = Spawn("Box", at.x);
		Drop(at);
		Vector3 p = snapped.transform.position;
		Assert.True(Vector3.Distance(new Vector3((float)System.Math.Round(p.x / 25f) * 25f, (float)System.Math.Round(p.y / 25f) * 25f, 0f), p) < 1e-3f, "at " + p);
		Assert.True(Vector3.Distance(free.transform.position, p) > 1f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BridgeIsBuiltBetweenItsTwoEnds()
	{
		DrawLine();
		Vector3 spot = Screen(Point(30).x, Point(30).y - 30f);
		GameObject bridge = Spawn("Bridge", spot.x);
		string name = bridge.name;
		Mouse(spot, true, 3);
		Mouse(spot, false, 2);
		Assert.Equal(Point(30), bridge.transform.position);

		// The far end is pressed and dragged along the line; its distance is kept at 26.6 + a whole number of 52-unit steps.
		GameObject far = GameObject.Find("Ex-Bridge_Out");
		Mouse(Camera.main.WorldToScreenPoint(far.transform.position), true);
		Drop(Screen(Point(37).x, Point(37).y));
		Host.RunSeconds(2.5f, 0.25f);
		float distance = Vector3.Distance(bridge.transform.position, far.transform.position);
		Assert.Equal(26.6f + 52f * 5, distance, 2);
		Vector3 end = far.transform.position;
		Assert.Equal(name + "*" + end.x + "*" + end.y + "*" + end.z + "*1", bridge.name);

		// Planks hinged one to the next, from the near end's body to the far end's.
		BridgeBuilder builder = bridge.GetComponent<BridgeBuilder>();
		HingeJoint[] first = builder.pointA.GetChild(0).GetComponents<HingeJoint>(), last = builder.pointA.GetChild(builder.pointA.childCount - 1).GetComponents<HingeJoint>();
		Assert.Equal(Mathf.FloorToInt(distance / 51.5f) + 1, builder.pointA.childCount);
		Assert.Equal(builder.pointA.parent.GetComponent<Rigidbody>(), first[0].connectedBody);
		Assert.Equal(builder.pointB.parent.GetComponent<Rigidbody>(), last[1].connectedBody);
		Assert.Empty(Host.errors);
	}
}
