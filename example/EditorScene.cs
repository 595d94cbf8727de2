// The Editor scene: the camera, the navigation bar and the pad readers, the track files, the editor's screen, the pencil and the line
// it draws between the start and end points, the terrains with their obstacle prefabs, the blueprint behind them where a box drag
// selects, the group selector, the pad pointer and the VR rig.
using UnityEngine;

public static partial class Scenes
{
	static void BuildEditor()
	{
		// The camera does not see the terrain's ground colliders (layer 10), so a press lands on the pieces on the line.
		GameObject camera = MainCamera();
		camera.transform.position = new Vector3(0f, 0f, GUISettingss.maxCamPosZ);
		camera.GetComponent<Camera>().farClipPlane = 20000f;
		camera.GetComponent<Camera>().cullingMask = ~(1 << 10);
		camera.AddComponent<CameraControl>();

		// The navigation bar, the track files and the editor's screen.
		new GameObject("Navigation").AddComponent<GUINavegation>();
		BuildInputReaders();
		new GameObject("Tracks").AddComponent<TrackRepository>();
		new GameObject("GUIEditor").AddComponent<GUIEditor>();

		// The terrains with their pieces, and the start and end points, whose height is dragged with the mouse before the line is drawn.
		TerrainControl terrains = BuildTerrains(true).GetComponent<TerrainControl>();
		GameObject start = EditorPoint("StartPoint", -2000f);
		GameObject end = EditorPoint("EndPoint", 2000f);
		EditorPieces(terrains);

		// The blueprint behind the track: a press there starts a box selection.
		GameObject blueprint = new GameObject("Blueprint");
		blueprint.transform.position = new Vector3(0f, 0f, 1000f);
		blueprint.AddComponent<BoxCollider>().size = new Vector3(20000f, 20000f, 1f);
		blueprint.AddComponent<EditHelper>().myStyle = new GUIStyle();

		GameObject pencil = new GameObject("PencilCursor");
		EditorRendered("Pencil", pencil);
		EditorRendered("Pin", pencil);
		PencilControl pencilControl = pencil.AddComponent<PencilControl>();
		pencilControl.blueprint = blueprint;
		pencilControl.lerpFactor = 10f;

		GameObject line = new GameObject("Line");
		line.AddComponent<MeshFilter>();
		line.AddComponent<MeshRenderer>();
		LineTracer tracer = line.AddComponent<LineTracer>();
		tracer.startingPoint = start;
		tracer.endPoint = end;
		tracer.minDistance = 20f;
		tracer.minSmoothDistance = 40f;
		tracer.height = GUISettingss.lineWidth;
		tracer.lineColor = Color.white;
		tracer.minAngle = 15f;
		tracer.movAvgLength = 3;

		new GameObject("MultipleSelector").AddComponent<MultipleSelectorControl>();

		GameObject pointer = new GameObject("GUIMouse");
		GUIMouse mouse = pointer.AddComponent<GUIMouse>();
		mouse.cursor = new Texture2D(32, 32);
		mouse.cursor3D = new GameObject("Cursor3D");
		BuildVRRig(camera, null);
	}

	// A start or end point (the terrains' marker): a press on it drags its height while the line is not drawn yet.
	static GameObject EditorPoint(string name, float x)
	{
		GameObject point = GameObject.Find(name);
		point.transform.position = new Vector3(x, 0f, 0f);
		point.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 100f);
		point.AddComponent<PointControl>();
		return point;
	}

	// The pieces as the editor picks them: the selection box (shown by CubeSelect) takes in the whole piece, so a press on the
	// piece lands on it.
	static void EditorPieces(TerrainControl terrains)
	{
		foreach (GameObject piece in terrains.obstaclesTerrain)
		{
			Transform obstacle = piece.transform.Find("Obstacle");
			BoxCollider box = piece.GetComponent<BoxCollider>(), inner = obstacle == null ? null : obstacle.GetComponent<BoxCollider>();
			if (box != null && inner != null) box.size = Vector3.Max(box.size, inner.size) + new Vector3(0f, 0f, 0.2f);
		}
	}

	// A bridge: two ends, the far one ("Ex-Bridge_Out") a child until the bridge is first dropped; its planks hang between a point on
	// each end's obstacle, the body they are hinged to.
	static GameObject BridgePiece()
	{
		GameObject bridge = Host.NewPrefab("Bridge");
		bridge.transform.localScale = Vector3.one * 50f;
		GameObject far = EditorChild("Ex-Bridge_Out", bridge);
		far.transform.localPosition = Vector3.right;
		EditorRendered("Base", bridge);
		TrackElementControl[] ends = { EditorBridgeEnd(bridge, 1), EditorBridgeEnd(far, 0) };
		BridgeBuilder builder = bridge.AddComponent<BridgeBuilder>();
		builder.enabled = false;
		builder.pointA = EditorChild("PointA", bridge.transform.Find("Obstacle").gameObject).transform;
		builder.pointB = EditorChild("PointB", far.transform.Find("Obstacle").gameObject).transform;
		builder.anchorA = EditorChild("AnchorA", bridge).transform;
		builder.anchorB = EditorChild("AnchorB", far).transform;
		builder.refPlank = Host.NewPrefab("BridgePlank");
		EditorRendered("Board", builder.refPlank);
		builder.refPlank.AddComponent<Rigidbody>();
		foreach (TrackElementControl end in ends) end.builder = builder;
		ends[1].isCreated = false;
		ends[1].casters[0].parent.localRotation = Quaternion.Euler(0f, 180f, 0f);
		return bridge;
	}

	// An end of a bridge: its selection cube, obstacle, anchor (with a column at the near end) and the two casts that look for ground
	// toward the other end.
	static TrackElementControl EditorBridgeEnd(GameObject end, int columns)
	{
		end.tag = "TrackObject";
		end.layer = 8;
		EditorRendered("CubeSelect", end);
		EditorRendered("Obstacle", end).AddComponent<Rigidbody>();
		GameObject anchor = EditorChild("Anchor", end);
		if (columns > 0) EditorRendered("Column1", anchor);
		GameObject casters = EditorChild("Casters", end);
		end.AddComponent<BoxCollider>();
		TrackElementControl control = end.AddComponent<TrackElementControl>();
		control.isConnecting = true;
		control.canRotatePiece = false;
		control.circleDistanceMin = 26.6f + 52f;
		control.circleDistanceMax = 26.6f + 10 * 52f;
		control.casters = new[] { EditorChild("Caster1", casters).transform, EditorChild("Caster2", casters).transform };
		control.casters[1].localPosition = new Vector3(0f, -0.2f, 0f);
		return control;
	}

	static GameObject EditorChild(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// A child with a blank renderer.
	static GameObject EditorRendered(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		return go;
	}
}
