// The level of the Game scene: LevelControl on the Manager, the Terrains with their four landscapes and object prefabs,
// the start and end points, the fireworks and the bike spawners. Art and sound are blank placeholders.
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// Names of the track pieces in TerrainControl.obstaclesTerrain, by index (a track names an obstacle "Name-index-number").
	public static readonly string[] TrackPieces = { "Plank", "Ramp", "Box", "Rock", "Tire", "Bus" };

	static partial void BuildLevel(GameObject manager)
	{
		// The clouds' cone turns, stopping while a replay is paused or ends (a Game-only part: it reads the Recorder).
		SkyGroundControl skyGround = BuildTerrains(false).GetComponent<TerrainControl>().skyGroundCtrl;
		skyGround.skyCone.AddComponent<RotateRider>().skyclouds = true;
		// Each landscape's ground is hidden until the level shows it; its CubemapGenerator then captures the scene 12 s later.
		foreach (GameObject ground in skyGround.grounds)
		{
			ground.AddComponent<CubemapGenerator>();
			ground.SetActive(false);
		}

		GameObject light = new GameObject("Directional Light");
		light.AddComponent<Light>().type = LightType.Directional;
		GameObject volume = new GameObject("Global Volume");

		// The fireworks a flip sets off, of two kinds (myIndex is the kind the replay puts back).
		GameObject fireworks = new GameObject("Fireworks");
		RecordedFirework recorded = fireworks.AddComponent<RecordedFirework>();
		recorded.FireworkSimple = new Transform[] { Firework("FireworkSimple", 0).transform, Firework("FireworkSimple2", 1).transform };
		recorded.FireworkComplete = new Transform[] { Firework("FireworkComplete", 0).transform, Firework("FireworkComplete2", 1).transform };

		GameObject statics = new GameObject("StaticObjects");
		GameObject posts = new GameObject("StaticPosts");
		GameObject dynamics = new GameObject("DynamicObjects");

		// The scene's one Recorder (the replay's part), with the bikes it puts back: the bike scripts register with it at their start.
		Recorder recorder = new GameObject("Recorder").AddComponent<Recorder>();
		recorder.gameObject.AddComponent<RecordedInstancer>();

		Bikes bikes = BuildBikePrefabs(recorded);
		recorder.bikes = new GameObject[] { bikes.motoStatic, bikes.motoStatic, bikes.motoStatic, bikes.motoStatic };
		recorder.ghostBikes = new GameObject[] { bikes.motoStaticGhost, bikes.motoStaticGhost, bikes.motoStaticGhost, bikes.motoStaticGhost };

		// Player 1 spawns a little behind the start point (its spawner moves with it); a second spawner only for two players.
		// Every bike choice (GUISettingss.bike) is the one blank bike.
		Transform start = GameObject.Find("StartPoint").transform;
		List<Spawner> spawners = new List<Spawner>();
		for (int id = 1; id <= (GUISettingss.multiplayer ? 2 : 1); id++)
		{
			GameObject spawnerObject = new GameObject("Spawner" + id);
			spawnerObject.transform.SetParent(start, false);
			spawnerObject.transform.localPosition = new Vector3(-100f, 20f, id == 1 ? 0f : 30f);
			Spawner spawner = spawnerObject.AddComponent<Spawner>();
			spawner.myID = id;
			spawner.bikes = new GameObject[] { bikes.moto, bikes.moto, bikes.moto, bikes.moto };
			spawner.ghostBikes = new GameObject[] { bikes.motoTRS, bikes.motoTRS, bikes.motoTRS, bikes.motoTRS };
			spawner.timeBeforeRestart = 2f;
			spawners.Add(spawner);
		}

		LevelControl level = manager.AddComponent<LevelControl>();
		level.loadingStyle = new GUIStyle();
		level.startingPoint = start;
		level.endPoint = GameObject.Find("EndPoint").transform;
		level.spawners = spawners.ToArray();
		level.staticObjCollector = statics.transform;
		level.staticPosts = posts.transform;
		level.dynamicObjCollector = dynamics.transform;
		level.mainLight = light;
		level.mainCamera = GameObject.Find("Main Camera");
		level.globalVolume = volume;
		level.trialTracks = BuiltInTracks();
	}

	// The Terrains object with TerrainControl and its four terrains (MountainChain, DesertDunes, MountainPath, WoodTrack),
	// the sky and grounds, the terrain object prefabs, and the StartPoint/EndPoint that ActivateTerrain marks.
	// The Editor scene builds it too: the scripts themselves leave out there what only the Game shows, so inEditor changes nothing yet.
	public static GameObject BuildTerrains(bool inEditor)
	{
		GameObject terrains = new GameObject("Terrains");
		TerrainControl control = terrains.AddComponent<TerrainControl>();
		string[] kinds = { "Mountain", "Desert", "Path", "Wood" };

		GameObject sky = new GameObject("SkyGround");
		SkyGroundControl skyGround = sky.AddComponent<SkyGroundControl>();
		skyGround.skyCone = Solid("SkyCone", sky.transform);
		skyGround.skyboxes = new Material[8];
		skyGround.clouds = new Material[8];
		for (int i = 0; i < 8; i++)
		{
			skyGround.skyboxes[i] = Mat("Skybox" + kinds[i % 4] + (i < 4 ? "Day" : "Night"));
			skyGround.clouds[i] = Mat("Clouds" + kinds[i % 4] + (i < 4 ? "Day" : "Night"));
		}
		skyGround.grounds = new GameObject[4];
		for (int i = 0; i < 4; i++) skyGround.grounds[i] = Solid("Ground" + kinds[i], sky.transform);
		control.skyGroundCtrl = skyGround;

		control.starterPoint = Goal("Start");
		control.enderPoint = Goal("End");
		GameObject lightPost = Prefab("LightPost");
		Light spot = Solid("Spotlight", Solid("Farol", lightPost.transform).transform).AddComponent<Light>();
		spot.type = LightType.Spot;
		Solid("Column", lightPost.transform);
		control.lightPost = lightPost.transform;
		control.postHeight = 300f;
		control.numOfPosts = 4;

		control.obstacleSounds = new AudioClip[4];
		control.imagesTerrain = new Texture2D[4];
		control.obstaclesMaterials = new Material[4];
		control.postMaterials = new Material[4];
		control.birds = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			control.obstacleSounds[i] = Sound("Obstacle" + kinds[i], 1f);
			control.imagesTerrain[i] = new Texture2D(8, 8) { name = "Terrain" + kinds[i] };
			control.obstaclesMaterials[i] = Mat("Obstacles" + kinds[i]);
			control.postMaterials[i] = Mat("Post" + kinds[i]);
			GameObject flock = Prefab("Birds" + kinds[i]);
			flock.tag = "Bird";
			new GameObject("Sound").AddComponent<AudioSource>().transform.SetParent(flock.transform, false);
			control.birds[i] = flock;
		}
		control.winds = new GameObject[0];
		control.obstaclesTerrain = new GameObject[TrackPieces.Length];
		for (int i = 0; i < TrackPieces.Length; i++) control.obstaclesTerrain[i] = TrackPiece(TrackPieces[i], control.obstaclesMaterials[0]);
		SwitchedColliders(control.obstaclesTerrain[System.Array.IndexOf(TrackPieces, "Ramp")]);
		// Then the checkpoint, the moving pieces and the bridge: one list, so a track keeps its pieces between the Editor and the Game.
		AddCheckpointPiece(control);
		AddObstaclePieces(control);
		control.obstaclesTerrain = control.obstaclesTerrain.Concat(new[] { BridgePiece() }).ToArray();
		AddRidingPieces(control);

		GameObject cubeCol = Prefab("CubeCol");
		cubeCol.layer = 10;
		cubeCol.transform.localScale = new Vector3(1f, 25f, 400f);
		cubeCol.AddComponent<BoxCollider>();
		// The ground sounds when a wheel lands on it.
		cubeCol.AddComponent<AudioSource>();
		cubeCol.AddComponent<TerrainSound>().terrainSound = Sound("Ground", 0.5f);
		Transform rock = Decoration("Rock", true).transform;
		rock.gameObject.AddComponent<RockRandomizer>().materiales = new Material[] { Mat("RockMountain"), Mat("RockDesert"), Mat("RockPath"), Mat("RockWood") };
		Transform[] trees = { Decoration("Tree", false).transform, Decoration("Bush", false).transform };
		Transform[] grass = { Decoration("GrassDay", false).transform, Decoration("GrassNight", false).transform };
		foreach (Transform g in grass) g.gameObject.AddComponent<GrassControl>();

		control.terrains = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject terrain = new GameObject(new[] { "MountainChain", "DesertDunes", "MountainPath", "WoodTrack" }[i]);
			terrain.transform.SetParent(terrains.transform, false);
			terrain.AddComponent<MeshFilter>();
			terrain.AddComponent<MeshRenderer>();
			control.terrains[i] = terrain;
		}

		MountainChain mountain = control.terrains[0].AddComponent<MountainChain>();
		mountain.cubeCol = cubeCol;
		mountain.decorations = trees;
		mountain.rock = rock;
		mountain.foliage = grass;
		mountain.maxSlope = 2f;
		mountain.baseSideOffset = 3;
		mountain.sideOffset = 20;
		mountain.lineSmoothFactor = 1;
		mountain.extensionFactor = 3;
		mountain.heightOffset = 300f;
		mountain.mountainWidthFactor = 2f;
		mountain.MeshMaterial = BlendMaterial("MountainChain");
		mountain.insideMaterial = Mat("MountainInside");
		mountain.physMaterial = new PhysicsMaterial("Ground");
		mountain.treesParent = Holder("Trees", control.terrains[0].transform, false);
		mountain.grassParent1Day = Holder("Grass1Day", control.terrains[0].transform, true);
		mountain.grassParent2Day = Holder("Grass2Day", control.terrains[0].transform, true);
		mountain.grassParent1Night = Holder("Grass1Night", control.terrains[0].transform, true);
		mountain.grassParent2Night = Holder("Grass2Night", control.terrains[0].transform, true);
		mountain.pond = Decoration("Pond", false).transform;

		DesertDunes desert = control.terrains[1].AddComponent<DesertDunes>();
		desert.cubeCol = cubeCol;
		desert.decorations = new Transform[] { Decoration("Cactus", false).transform, Decoration("DryBush", false).transform };
		desert.storm = Decoration("Storm", false).transform;
		desert.pyramid = Decoration("Pyramid", false).transform;
		desert.maxSlope = 2f;
		desert.heightOffset = 300f;
		desert.mountainWidthFactor = 2f;
		desert.baseSideOffset = 3;
		desert.sideOffset = 20;
		desert.lineSmoothFactor = 1;
		desert.extensionFactor = 2;
		desert.MeshMaterial = BlendMaterial("DesertDunes");
		desert.insideMaterial = Mat("DesertInside");
		desert.physMaterial = new PhysicsMaterial("Sand");

		MountainPath path = control.terrains[2].AddComponent<MountainPath>();
		path.cubeCol = cubeCol;
		path.decorations = trees;
		path.rock = rock;
		path.baseSideOffset = 6;
		path.sideOffset = 25;
		path.lineSmoothFactor = 1;
		path.noiseAmplitude = 1f;
		path.downHeight = 300f;
		path.MeshMaterial = BlendMaterial("MountainPath");
		path.MeshMaterialDecor = BlendMaterial("MountainPathDecor");
		path.insideMaterial = Mat("PathInside");
		path.physMaterial = new PhysicsMaterial("Rock");
		GameObject waterfall = Decoration("Waterfall", false);
		waterfall.AddComponent<ParticleSystem>();
		path.waterfall = waterfall.transform;
		GameObject retainer = Decoration("Retainer", false);
		retainer.AddComponent<AudioSource>().clip = Sound("Water", 2f);
		retainer.AddComponent<PauseScript>();
		path.retainer = retainer.transform;

		WoodTrack wood = control.terrains[3].AddComponent<WoodTrack>();
		wood.cubeCol = cubeCol;
		wood.cubeElement = Pillar("CubeElement");
		wood.rampElement = Pillar("RampElement");
		wood.cubeFullElement = Pillar("CubeFullElement");
		wood.endings = Holder("Endings", control.terrains[3].transform, true).gameObject;
		wood.trackHeightOffset = 200f;
		wood.minRampHeight = 10f;
		wood.lineSmoothFactor = 4;
		wood.sideOffset = 4;
		wood.MeshMaterial = Mat("WoodTrack");
		wood.physMaterial = new PhysicsMaterial("Wood");
		wood.clouds = new Transform[0];
		wood.zeppelin = Decoration("Zeppelin", false).transform;

		// The markers: ActivateTerrain puts the start and end gates beside them, the pencil of the Editor moves their pins.
		foreach (string end in new[] { "Start", "End" })
		{
			GameObject point = new GameObject(end + "Point");
			Solid("Pin", point.transform);
			Solid(end + "Flag", point.transform);
		}
		return terrains;
	}

	// A track piece as the editor and the level build handle it: CubeSelect, Anchor with its column, and the Obstacle.
	static GameObject TrackPiece(string name, Material material)
	{
		GameObject piece = Prefab(name);
		piece.tag = "TrackObject";
		piece.layer = 8;
		piece.transform.localScale = Vector3.one * 50f;
		piece.AddComponent<BoxCollider>();
		Solid("CubeSelect", piece.transform);
		GameObject anchor = new GameObject("Anchor");
		anchor.transform.SetParent(piece.transform, false);
		Solid("Column", Solid("Column1", anchor.transform).transform);
		GameObject obstacle = Solid("Obstacle", piece.transform);
		obstacle.layer = 11;
		obstacle.AddComponent<BoxCollider>().size = new Vector3(2f, 0.5f, 2f);
		obstacle.AddComponent<Rigidbody>().mass = 10f;
		obstacle.GetComponent<Renderer>().sharedMaterial = material;
		piece.AddComponent<TrackElementControl>();
		return piece;
	}

	// The ramp's two sets of colliders (Collider1..2 each): ColliderSwitcher keeps the old set for built-in tracks and for online
	// tracks numbered below numLimitOnline, the new set for custom tracks and later online ones.
	static void SwitchedColliders(GameObject piece)
	{
		Transform obstacle = piece.transform.Find("Obstacle");
		ColliderSwitcher switcher = obstacle.gameObject.AddComponent<ColliderSwitcher>();
		switcher.childGenName = "Collider";
		switcher.numLimitOnline = 50;
		GameObject[] sets = { new GameObject("CollidersOld"), new GameObject("CollidersNew") };
		foreach (GameObject set in sets)
		{
			set.transform.SetParent(obstacle, false);
			for (int i = 1; i <= 2; i++)
			{
				GameObject part = new GameObject("Collider" + i);
				part.transform.SetParent(set.transform, false);
				part.transform.localPosition = new Vector3(i - 1.5f, set == sets[0] ? 0.2f : 0.3f, 0f);
				part.AddComponent<BoxCollider>().size = new Vector3(1f, 0.3f, 2f);
			}
		}
		switcher.colliderOld = sets[0];
		switcher.colliderNew = sets[1];
	}

	// A start or end gate (the sensor and the flags are the finish helper's and the riding helper's to read).
	static GameObject Goal(string end)
	{
		GameObject goal = Prefab(end + "Goal");
		goal.tag = "StartEnd";
		GameObject sensor = Solid("Collider", Solid(end + "2", goal.transform).transform);
		sensor.AddComponent<BoxCollider>();
		if (end == "End") goal.AddComponent<EndSensor>().endSound = Sound("End", 2f);
		return goal;
	}

	// A wooden pillar piece with its "Cube".
	static GameObject Pillar(string name)
	{
		GameObject pillar = Prefab(name);
		pillar.tag = "TerrainObject";
		Solid("Cube", pillar.transform).AddComponent<BoxCollider>();
		return pillar;
	}

	static GameObject Firework(string name, int index)
	{
		GameObject firework = Prefab(name);
		firework.AddComponent<ParticleSystem>();
		firework.AddComponent<AudioSource>().clip = Sound(name, 2f);
		firework.AddComponent<FireworkControl>().myIndex = index;
		return firework;
	}

	// A scenery prefab: a blank mesh (a rock also collides), tagged so that a new terrain removes it.
	static GameObject Decoration(string name, bool collides)
	{
		GameObject decoration = Prefab(name);
		decoration.tag = "Tree";
		decoration.AddComponent<MeshFilter>().sharedMesh = Quad(name);
		decoration.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
		if (collides) decoration.AddComponent<MeshCollider>().sharedMesh = decoration.GetComponent<MeshFilter>().sharedMesh;
		return decoration;
	}

	// A child object that a terrain fills (trees, combined grass, end caps).
	static Transform Holder(string name, Transform parent, bool mesh)
	{
		GameObject holder = new GameObject(name);
		holder.transform.SetParent(parent, false);
		if (mesh)
		{
			holder.AddComponent<MeshFilter>();
			holder.AddComponent<MeshRenderer>();
		}
		return holder.transform;
	}

	// A blank visible part: a quad mesh with its own material.
	public static GameObject Solid(string name, Transform parent)
	{
		GameObject solid = new GameObject(name);
		if (parent != null) solid.transform.SetParent(parent, false);
		solid.AddComponent<MeshFilter>().sharedMesh = Quad(name);
		solid.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
		return solid;
	}

	// A prefab: a root kept out of the scene until Instantiate.
	public static GameObject Prefab(string name) { return Host.NewPrefab(name); }

	public static Material Mat(string name) { return new Material(Shader.Find("Standard")) { name = name }; }

	// A terrain material carrying the blend map that the terrain paints its slopes into.
	static Material BlendMaterial(string name)
	{
		Material material = Mat(name);
		material.SetTexture("_BlendMap", new Texture2D(64, 64) { name = name + "Blend" });
		return material;
	}

	// A unit quad with normals and uv: the blank placeholder of every mesh.
	public static Mesh Quad(string name)
	{
		Mesh mesh = new Mesh { name = name };
		mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(0.5f, 0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f) };
		mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f) };
		mesh.triangles = new[] { 0, 2, 1, 0, 3, 2 };
		mesh.RecalculateNormals();
		return mesh;
	}
}
