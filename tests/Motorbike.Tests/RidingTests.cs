using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 6, 7 and 10: riding, crash and respawn, and the cameras, on the bike that the Game scene spawns.
public class RidingTests
{
	const string Head = "Moto(Clone)/Rider/Hips/Spine/Chest/Neck/Head";

	// Runs until the bike is spawned and the camera has flown in to it.
	static void RunUntilCameraReady()
	{
		for (int i = 0; i < 80 && !(GUISettingss.isCameraReady && GameObject.Find("Moto(Clone)")); i++) Host.RunSeconds(0.25f);
		Assert.True(GUISettingss.isCameraReady);
	}

	// The host's part of a contact: the message with the collision it builds.
	static void Touch(string part, string message, Collider other, Vector3 relativeVelocity)
	{
		GameObject.Find(part).SendMessage(message, new Collision(other, relativeVelocity));
	}

	static Transform Bone(string name, Transform parent)
	{
		Transform bone = new GameObject(name).transform;
		bone.SetParent(parent, false);
		return bone;
	}

	// A ragdoll part with its script, as the bike's rider has them.
	static Rigidbody Limb<T>(string name, Transform parent) where T : Component
	{
		Transform limb = Bone(name, parent);
		Rigidbody body = limb.gameObject.AddComponent<Rigidbody>();
		limb.gameObject.AddComponent<CharacterJoint>();
		limb.gameObject.AddComponent<T>();
		return body;
	}

	// A rider rigged with the other bone names the scripts know, CADERA for the hips and HOMBROS for the chest: its knee, shoulder
	// and elbow (the rider and the head only hold their state). Returns their bodies.
	static Rigidbody[] RigWithSpanishNames()
	{
		Transform rider = Bone("Rider", new GameObject("Rig").transform);
		RiderAnimControl anim = rider.gameObject.AddComponent<RiderAnimControl>();
		anim.enabled = false;
		anim.playerNumber = 1;
		Transform hips = Bone("CADERA", rider), chest = Bone("HOMBROS", hips);
		Bone("CABEZA", chest).gameObject.AddComponent<PilotHead>().enabled = false;
		Rigidbody knee = Limb<KneeControl>("Left Knee", hips), shoulder = Limb<ShoulderControl>("Left Arm", chest);
		Rigidbody elbow = Limb<ElbowControl>("Left Elbow", shoulder.transform);
		Bone("Left Hand", elbow.transform);
		knee.GetComponent<KneeControl>().kneeTorque = shoulder.GetComponent<ShoulderControl>().shoulderTorque = elbow.GetComponent<ElbowControl>().elbowTorque = 50f;
		return new[] { knee, shoulder, elbow };
	}

	static Collider Box() { return Object.FindObjectsOfType<TrackElementControl>().First(p => p.name.StartsWith("Box")).GetComponent<Collider>(); }

	// Starts the game, then plays a custom track holding a checkpoint and a box (pieces by their index in the terrain's list).
	static void RideTrackWithCheckpoint()
	{
		GameRun.StartToGame();
		GameObject[] pieces = GameObject.Find("Terrains").GetComponent<TerrainControl>().obstaclesTerrain;
		Track track = new Track("Gates", Track.CUSTOM_TYPE) { terrainIndex = 0, author = "Rider", imageData = new byte[0] };
		track.trackLine = Enumerable.Range(0, 60).Select(i => new Vector3(-1200f + 40f * i, 0f, 0f)).ToArray();
		track.obstacles.Add(new TrackObstacle("Checkpoint-" + System.Array.FindIndex(pieces, p => p.name == "Checkpoint") + "-1", 0) { position = new float[] { -600f, 20f, 0f }, isDynamic = false });
		track.obstacles.Add(new TrackObstacle("Box-" + System.Array.FindIndex(pieces, p => p.name == "Box") + "-2", 0) { position = new float[] { 0f, 20f, 0f } });
		track.obstacles.Add(new TrackObstacle("Gas-" + System.Array.FindIndex(pieces, p => p.name == "Gas") + "-3", 0) { position = new float[] { 600f, 20f, 0f } });
		track.SaveCustomTrack();
		GUISettingss.firstTime = false;
		GUISettingss.trackName = "Gates";
		GUISettingss.trackType = Track.CUSTOM_TYPE;
		Host.LoadScene("Game");
		RunUntilCameraReady();
	}

	[Fact]
	public void ThrottleSpinsTheRearWheelBrakeStopsItAndLeanReachesKneeAndHipInTheAir()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		RunUntilCameraReady();
		GameObject moto = GameObject.Find("Moto(Clone)");
		Rigidbody rear = GameObject.Find("Moto(Clone)/TRIAL/RearWheel").GetComponent<Rigidbody>();
		Assert.Equal(Vector3.zero, rear.angularVelocity);

		Input.SetAxis("Acceleration", 1f);
		Host.RunSeconds(0.2f);
		Assert.True(rear.angularVelocity.z < 0f);
		Assert.Equal(moto.GetComponent<Moto2>().maxAngularSpeed, rear.angularVelocity.magnitude, 3);
		Assert.True(moto.GetComponent<AudioSource>().isPlaying);

		Input.SetAxis("Acceleration", 0f);
		Input.SetAxis("Brake", 1f);
		Host.RunSeconds(0.2f);
		Assert.Equal(Vector3.zero, rear.angularVelocity);

		// Both wheels leave the ground: leaning forward turns the knees and pushes the hips.
		Input.SetAxis("Brake", 0f);
		Collider ground = GameObject.Find("Terrains/ColliderContainer").GetComponentInChildren<Collider>();
		string[] wheels = { "Moto(Clone)/TRIAL/RearWheel", "Moto(Clone)/TRIAL/Manubrio/FrontWheel" };
		foreach (string wheel in wheels) Touch(wheel, "OnCollisionExit", ground, Vector3.zero);
		Assert.True(Moto2.isRearOnAir && Moto2.isFrontOnAir);
		Rigidbody[] spanish = RigWithSpanishNames();
		Input.SetAxis("Body Lean", 1f);
		Host.RunSeconds(0.2f);
		Assert.True(GameObject.Find("Moto(Clone)/Rider/Hips/Left Leg/Left Knee").GetComponent<Rigidbody>().angularVelocity.z < 0f);
		Assert.True(GameObject.Find("Moto(Clone)/Rider/Hips/Right Leg").GetComponent<Rigidbody>().linearVelocity.x > 0f);
		// A rider rigged with the other bone names leans as well.
		Assert.All(spanish, part => Assert.True(part.angularVelocity.z < 0f, part.name));

		foreach (string wheel in wheels) Touch(wheel, "OnCollisionEnter", ground, Vector3.zero);
		Assert.False(Moto2.isRearOnAir || Moto2.isFrontOnAir);
		// The ground sounds as a wheel lands.
		ground.SendMessage("OnCollisionEnter", new Collision(GameObject.Find(wheels[0]).GetComponent<Collider>(), Vector3.zero));
		Assert.True(ground.GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void HeadHitAboveTheLimitCrashesDetachesTheRiderAndRespawnsAtTheLastCheckpoint()
	{
		GameRun.NewHome();
		RideTrackWithCheckpoint();
		GameObject moto = GameObject.Find("Moto(Clone)");
		Transform rider = moto.transform.Find("Rider");
		GameObject gate = Object.FindObjectOfType<Checkpoint>().gameObject;
		gate.SendMessage("OnTriggerEnter", moto.GetComponent<Collider>());
		Assert.Equal(gate.transform.position, GUISettingss.checkpoint);

		// 4 (the head's mass) x 1000 is over 6 x 2 x 300, the helmeted head's limit.
		Touch(Head, "OnCollisionEnter", Box(), new Vector3(0f, -1000f, 0f));
		Host.RunFrames(5);
		Assert.True(GUISettingss.isPilotCrashed);
		Assert.Null(rider.parent);
		Assert.True(moto == null);
		Assert.NotNull(GameObject.Find("Moto_Static(Clone)"));

		Host.RunSeconds(0.5f);
		Assert.Equal(GUISettingss.checkpoint, GameObject.Find("Moto(Clone)").transform.position);
		Assert.False(GUISettingss.isPilotCrashed);
		Assert.True(rider == null);

		// A head in the toxic gas coughs, and two seconds later the rider falls.
		Object.FindObjectOfType<GasControl>().SendMessage("OnTriggerEnter", GameObject.Find(Head).GetComponent<Collider>());
		Assert.False(GUISettingss.isPilotCrashed);
		Host.RunSeconds(0.4f);
		Assert.True(GUISettingss.isPilotCrashed);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GameCameraFliesToTheRiderSetsCameraReadyAndFollows()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		for (int i = 0; i < 100 && GameObject.Find("Moto(Clone)") == null; i++) Host.RunSeconds(0.1f);
		Transform camera = Camera.main.transform;
		Transform rider = GameObject.Find("Moto(Clone)/Colliders").transform;
		Assert.False(GUISettingss.isCameraReady);
		Assert.True(Mathf.Abs(camera.position.x - rider.position.x) > 70f);

		RunUntilCameraReady();
		Assert.InRange(camera.position.x - rider.position.x, 0f, 70f);
		Assert.InRange(camera.position.z - rider.position.z, -320f, 0f);
		Assert.True(camera.GetComponent<AudioSource>().isPlaying);

		float x = camera.position.x;
		GameObject.Find("Moto(Clone)").transform.position += new Vector3(300f, 0f, 0f);
		Host.RunSeconds(1f);
		Assert.True(camera.position.x > x + 20f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void NoDriveBeforeTheCameraIsReadyOrWhileReplaying()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		Input.SetAxis("Acceleration", 1f);
		for (int i = 0; i < 100 && GameObject.Find("Moto(Clone)") == null; i++) Host.RunSeconds(0.1f);
		Host.RunSeconds(0.2f);
		Rigidbody rear = GameObject.Find("Moto(Clone)/TRIAL/RearWheel").GetComponent<Rigidbody>();
		Assert.False(GUISettingss.isCameraReady);
		Assert.Equal(Vector3.zero, rear.angularVelocity);
		Assert.True(GameObject.Find("Moto(Clone)").GetComponent<Rigidbody>().isKinematic);

		RunUntilCameraReady();
		Host.RunSeconds(0.2f);
		Assert.NotEqual(Vector3.zero, rear.angularVelocity);

		GUISettingss.isOnReplay = true;
		rear.angularVelocity = Vector3.zero;
		Host.RunSeconds(0.2f);
		GUISettingss.isOnReplay = false;
		Assert.Equal(Vector3.zero, rear.angularVelocity);
		Assert.Empty(Host.errors);
	}

	// Starts the game in a saved two-player mode (1 side by side, 2 racing with ghosts) and runs until both cameras are ready.
	public static void StartTwoPlayers(int mode)
	{
		GameRun.NewHome();
		PlayerPrefs.SetInt("GameMode", mode);
		GameRun.StartToGame();
		Host.RunSeconds(0.1f);
		for (int i = 0; i < 80 && !(GUISettingss.isCameraReady && GUISettingss.isCameraReady2); i++) Host.RunSeconds(0.25f);
		Assert.True(GUISettingss.isCameraReady && GUISettingss.isCameraReady2);
	}

	// The host's part of a press of a button: down for one frame, then up.
	static void Press(string button)
	{
		Input.SetButton(button, true);
		Host.RunFrames(1);
		Input.SetButton(button, false);
		Host.RunFrames(1);
	}

	[Fact]
	public void EachPlayerRestartsOnItsOwnAndANewGameDoesNotKeepTheRestartLock()
	{
		StartTwoPlayers(1);
		GameObject first = GameObject.Find("Moto(Clone)"), second = GameObject.Find("Moto2");
		Press("Restart");
		Press("Restart 2");
		Host.RunSeconds(0.5f);
		Assert.True(first == null && second == null);
		Assert.NotNull(GameObject.Find("Moto(Clone)"));
		Assert.NotNull(GameObject.Find("Moto2"));

		// A new game at once: its first restart is not held by the last one's lock.
		Host.LoadScene("Game");
		for (int i = 0; i < 100 && GameObject.Find("Moto(Clone)") == null; i++) Host.RunSeconds(0.1f);
		first = GameObject.Find("Moto(Clone)");
		Press("Restart");
		Host.RunSeconds(0.5f);
		Assert.True(first == null);
		Assert.NotNull(GameObject.Find("Moto(Clone)"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TwoPlayersRaceOnASplitScreenEachCameraFollowingItsRider()
	{
		StartTwoPlayers(2);
		Assert.True(GUISettingss.multiplayer && GUINavegation.showSecondCamera);
		Transform second = GameObject.Find("Second Camera").transform;
		GameObject.Find("Moto2").transform.position += new Vector3(800f, 0f, 0f);
		Host.RunSeconds(3f);
		Assert.InRange(Camera.main.transform.position.x - GameObject.Find("Moto(Clone)/Rider/Hips").transform.position.x, -70f, 70f);
		Assert.InRange(second.position.x - GameObject.Find("Moto2/Rider2/Hips").transform.position.x, -70f, 70f);
		Assert.True(GUINavegation.showSecondCamera);
		Assert.Empty(Host.errors);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void HelmetRaisesTheCrashLimit(int helmet)
	{
		GameRun.NewHome();
		PlayerPrefs.SetInt("Helmet1", helmet);
		PlayerPrefs.Save();
		Host.Reset();
		GameRun.StartToGame();
		RunUntilCameraReady();

		// 4 x 500 is over the bare head's limit (2 x 300) and under the helmeted one's (6 x 2 x 300).
		Touch(Head, "OnCollisionEnter", Box(), new Vector3(0f, -500f, 0f));
		Host.RunSeconds(0.2f);
		Assert.Equal(helmet == 0, GUISettingss.isPilotCrashed);
		Assert.Empty(Host.errors);
	}
}
