using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Job 5: the level build of the Game scene from the selected track (LevelControl, TerrainControl, the four terrains, the Spawner).
public class LevelBuildTests
{
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void GameBuildsTerrainObstaclesStartEndAndBikeFromTheBuiltInTrack(int terrain)
	{
		StartOnTerrain(terrain);

		Vector3[] line = GUISettingss.currentTrackPoints;
		Assert.Equal(101, line.Length);
		TerrainControl control = GameObject.Find("Terrains").GetComponent<TerrainControl>();
		Assert.True(TerrainControl.terrainCreated);
		Assert.Equal(terrain, control.GetTerrainIndex());
		for (int i = 0; i < 4; i++)
		{
			Mesh mesh = control.terrains[i].GetComponent<MeshFilter>().mesh;
			Assert.Equal(i == terrain, mesh.vertexCount > 0);
		}
		Bounds ground = control.terrains[terrain].GetComponent<MeshFilter>().sharedMesh.bounds;
		Assert.True(ground.min.x <= line[0].x && ground.max.x >= line[100].x);

		// One collider box under the ground for each traced segment, along the whole line.
		Transform boxes = GameObject.Find("Terrains/ColliderContainer").transform;
		Assert.Equal(TerrainControl.trace.Count, boxes.childCount);
		Assert.True(TerrainControl.trace.Count > 100);
		Assert.True(TerrainControl.trace.First().x <= line[0].x && TerrainControl.trace.Last().x >= line[100].x);
		Assert.All(TerrainControl.trace.Where(p => p.x > line[0].x && p.x < line[100].x), p => Assert.InRange(p.y, -60f, 60f));
		Assert.All(boxes.Cast<Transform>(), b => Assert.True(b.gameObject.layer == 10 && b.GetComponent<BoxCollider>() != null));

		// The track's pieces under their names, the static ones merged into the level's parts.
		Assert.Equal("StaticObjects", GameObject.Find("Plank-0-1").transform.parent.name);
		Assert.Equal("DynamicObjects", GameObject.Find("Box-2-2").transform.parent.name);
		Assert.Equal(1000f, GameObject.Find("Rock-3-3").transform.position.x);
		Assert.False(GUISettingss.isTrackOfNewVersion);
		Assert.Contains(GameObject.Find("StaticObjects").GetComponentsInChildren<MeshFilter>(), f => f.name == "Part_0" && f.sharedMesh.vertexCount > 0);

		// Start and end at the line's ends, their gates beside them.
		Assert.Equal(line[0], GameObject.Find("StartPoint").transform.position);
		Assert.Equal(line[100], GameObject.Find("EndPoint").transform.position);
		Assert.Equal(line[0].x - 100f, GameObject.Find("StartGoal").transform.position.x);
		Assert.Equal(line[100].x + 100f, GameObject.Find("EndGoal").transform.position.x);

		// The bike of player 1 behind the start, under the names the riding scripts find.
		GameObject moto = GameObject.Find("Moto(Clone)");
		Assert.Equal(1, moto.GetComponent<Moto2>().playerNumber);
		Assert.Equal(line[0].x - 100f, moto.transform.position.x);
		Assert.Equal(14, GameObject.Find("Moto(Clone)/TRIAL/RearWheel").layer);
		Assert.NotNull(GameObject.Find("Moto(Clone)/Rider/Hips/Spine/Chest/Neck/Head").GetComponent<PilotHead>());
		Assert.NotNull(GameObject.Find("Moto(Clone)/Colliders"));
		Assert.True(GUISettingss.isPlayStarted && GUISettingss.isTerrainLoaded);
		Assert.Empty(Host.errors);

		// The mountains' and the dunes' columns lie one beyond the other across the track: the far side starts past the road.
		Vector3[] v = control.terrains[terrain].GetComponent<MeshFilter>().sharedMesh.vertices;
		int columns = v.Count(p => p.x == v[0].x);
		for (int j = 1; j < columns && terrain < 2; j++) Assert.True(v[j * v.Length / columns].z > v[(j - 1) * v.Length / columns].z, "column " + j);
		// The blend map was scaled on a render texture that is let go.
		Assert.Null(RenderTexture.active);
		// The wood's pillars: one every fourth point of the line and of its four points of run-up at each end (27), each ramp on the
		// lowest of the five heights around it.
		Transform[] ramps = control.terrains[3].transform.Find("Supports").Cast<Transform>().Where(t => t.name == "RampElement(Clone)").ToArray();
		Assert.Equal(terrain == 3 ? 27 : 0, ramps.Length);
		for (int p = 0; p < ramps.Length; p++)
		{
			float[] h = Enumerable.Range(4 * p - 4, 5).Select(k => line[System.Math.Clamp(k, 0, 100)].y).ToArray();
			Assert.InRange(ramps[p].position.y - (h.Min() - 20f + GUISettingss.blockSize * Mathf.Abs(0.9f * (h[4] - h[0])) / 160f), -1f, 1f);
		}
	}

	static void StartOnTerrain(int terrain)
	{
		GameRun.NewHome();
		PlayerPrefs.SetInt("Terrain", terrain);
		PlayerPrefs.Save();
		Host.Reset();
		GUISettingss.firstTime = true;
		GameRun.StartToGame();
		Host.RunSeconds(1f);
	}

	[Theory]
	[InlineData(0, "MountainChainBlend")]
	[InlineData(1, "DesertDunesBlend")]
	[InlineData(2, null)]
	public void BuildingTheTerrainAgainKeepsOneSetOfItsSceneryAndBlendMap(int terrain, string blendMap)
	{
		StartOnTerrain(terrain);
		TerrainControl control = GameObject.Find("Terrains").GetComponent<TerrainControl>();
		Material material = control.terrains[terrain].GetComponent<Renderer>().sharedMaterial;
		Texture painted = material.GetTexture("_BlendMap");
		string[] scenery = { "Pond", "Pyramid(Clone)", "Waterfall(Clone)", "Retainer(Clone)" };
		int built = Object.FindObjectsOfType<Transform>().Count(t => scenery.Contains(t.name));

		control.ReloadTerrain();
		control.ReloadTerrain();
		Host.RunFrames(1);

		// The pond, the pyramid, or the two waterfalls and four retainers, once.
		Assert.Equal(new[] { 1, 1, 6 }[terrain], built);
		Assert.Equal(built, Object.FindObjectsOfType<Transform>().Count(t => scenery.Contains(t.name)));
		// The blend map painted over a copy of the material's own map, the copy let go with the terrain.
		if (blendMap != null)
		{
			Assert.True(painted == null);
			Assert.Equal(blendMap + "(Clone)", material.GetTexture("_BlendMap").name);
		}
		Assert.Empty(Host.errors);
	}

	// Starts the game, then loads Game again with a custom track as the track list would.
	static void PlayCustomTrack(string name)
	{
		GameRun.StartToGame();
		GUISettingss.firstTime = false;
		GUISettingss.trackName = name;
		GUISettingss.trackType = Track.CUSTOM_TYPE;
		Host.LoadScene("Game");
		Host.RunSeconds(1f);
	}

	[Fact]
	public void ObstacleIndexPastTheTerrainListMarksTrackOfNewVersion()
	{
		GameRun.NewHome();
		Track track = new Track("Newer", Track.CUSTOM_TYPE) { terrainIndex = 2, author = "Rider", imageData = new byte[0] };
		track.trackLine = GUISettingss.currentTrackPoints = Enumerable.Range(0, 60).Select(i => new Vector3(-1200f + 40f * i, 0f, 0f)).ToArray();
		track.obstacles.Add(new TrackObstacle("Plank-0-1", 2) { position = new float[] { -400f, 20f, 0f }, isDynamic = false });
		track.obstacles.Add(new TrackObstacle("Ramp-1-4", 2) { position = new float[] { -200f, 20f, 0f } });
		track.obstacles.Add(new TrackObstacle("Mill-99-2", 2) { position = new float[] { 0f, 20f, 0f } });
		track.obstacles.Add(new TrackObstacle("Box-2-3", 2) { position = new float[] { 400f, 20f, 0f } });
		track.SaveCustomTrack();

		PlayCustomTrack("Newer");

		Assert.True(GUISettingss.isTrackOfNewVersion);
		Assert.NotNull(GameObject.Find("Plank-0-1"));
		// A custom track's ramp collides with the new set of colliders.
		Transform ramp = GameObject.Find("Ramp-1-4").transform.Find("Obstacle");
		Assert.True(ramp.Find("CollidersNew/Collider2").gameObject.activeInHierarchy);
		Assert.False(ramp.Find("CollidersOld").gameObject.activeSelf);
		Assert.Null(GameObject.Find("Box-2-3"));
		Assert.True(GUISettingss.isTerrainLoaded);
		Assert.Equal(2, GameObject.Find("Terrains").GetComponent<TerrainControl>().GetTerrainIndex());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ShortCustomTrackBuildsTheMountainsAndTheDunes()
	{
		foreach (int terrain in new[] { 0, 1 })
		{
			GameRun.NewHome();
			Track track = new Track("Short", Track.CUSTOM_TYPE) { terrainIndex = terrain, author = "Rider", imageData = new byte[0] };
			track.trackLine = GUISettingss.currentTrackPoints = Enumerable.Range(0, 8).Select(i => new Vector3(-1200f + 300f * i, 40f * (i % 2), 0f)).ToArray();
			track.SaveCustomTrack();

			PlayCustomTrack("Short");

			Assert.True(GUISettingss.isTerrainLoaded);
			Assert.Equal(terrain, GameObject.Find("Terrains").GetComponent<TerrainControl>().GetTerrainIndex());
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void TrackThatCannotBeLoadedSendsTheGameToSettings()
	{
		GameRun.NewHome();

		PlayCustomTrack("Missing");

		Assert.Equal("Settings", SceneManager.GetActiveScene().name);
		Assert.False(GUISettingss.isTerrainLoaded);
	}
}
