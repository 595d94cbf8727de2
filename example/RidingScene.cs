// Riding, crash and respawn, and the cameras of the Game scene: the GameCamera on the Main Camera with its music and
// the listener it moves (its own object, live in VR too), the touch controls, the checkpoint, roller and gas pieces of the
// tracks, the obstacles' hit sounds, and what the live bike still needs (its frame collider, the rider's animations, a loose
// body and a recording for each helmet). Art and sound are blank placeholders.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static partial void BuildRiding(GameObject manager)
	{
		GameObject camera = GameObject.Find("Main Camera");
		camera.AddComponent<AudioSource>().clip = Sound("Music", 120f);
		GameCamera follow = camera.AddComponent<GameCamera>();
		follow.rotSmooth = 1f;
		follow.transitionDistance = 1000f;
		follow.audioListen = new GameObject("Listener");
		follow.audioListen.AddComponent<AudioListener>();
		follow.audioListen.AddComponent<AudioSource>();
		follow.audioListen.AddComponent<ListenerController>();
		// Two players: a second GameCamera follows player 2 into the texture that the navigation bar draws over its part of the screen.
		if (GUISettingss.multiplayer)
		{
			GameObject second = new GameObject("Second Camera");
			second.AddComponent<Camera>().targetTexture = new RenderTexture(1024, 1024, 24);
			second.AddComponent<AudioSource>().enabled = false;
			GameCamera follow2 = second.AddComponent<GameCamera>();
			follow2.secondCam = true;
			follow2.rotSmooth = follow.rotSmooth;
			follow2.transitionDistance = follow.transitionDistance;
			follow2.audioListen = follow.audioListen;
			follow2.rendTexture = second.GetComponent<Camera>().targetTexture;
		}

		GUIGameMobile touch = manager.AddComponent<GUIGameMobile>();
		touch.skinempty = ScriptableObject.CreateInstance<GUISkin>();
		touch.buttonImg = touch.buttonUp = touch.buttonDown = touch.buttonLeft = touch.buttonRight = new Texture2D(8, 8) { name = "Button" };
		touch.holeImg = touch.holeHorzImg = touch.stickImg = new Texture2D(8, 8) { name = "Stick" };
		touch.iconReverse = touch.iconForward = touch.iconLeanback = touch.iconLeanfront = new Texture2D(8, 8) { name = "Icon" };

		// The tracks' pieces sound when hit.
		TerrainControl terrain = GameObject.Find("Terrains").GetComponent<TerrainControl>();
		foreach (GameObject piece in terrain.obstaclesTerrain)
		{
			Transform obstacle = piece.transform.Find("Obstacle");
			if (obstacle == null) continue;
			obstacle.gameObject.AddComponent<AudioSource>();
			obstacle.gameObject.AddComponent<SoundController>().obstacleSound = Sound("Hit", 0.5f);
		}

		// The live bike: its frame collides (a checkpoint knows the bike by it), the rider's clips, the helmets' bodies.
		GameObject moto = bikes.moto;
		moto.AddComponent<BoxCollider>().size = new Vector3(1.4f, 0.5f, 0.3f);
		Animation clips = moto.transform.Find("Rider").GetComponent<Animation>();
		foreach (string clip in new[] { "Riding", "Crazy", "Surprise", "Look Back", "Pain", "Happy" })
			clips.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
		foreach (Helmet helmet in moto.GetComponentsInChildren<Helmet>(true))
		{
			GameObject body = new GameObject("Colliders");
			body.transform.SetParent(helmet.transform, false);
			body.AddComponent<Rigidbody>().mass = 1f;
			body.AddComponent<SphereCollider>().radius = 0.14f;
			body.SetActive(false);
			helmet.colliders = body;
			// The helmet is recorded like the rider's parts, so a replay shows it flying off.
			ObjectRecorder recorded = helmet.gameObject.AddComponent<ObjectRecorder>();
			recorded.detachFromParent = true;
			recorded.canRespawn = true;
		}
	}

	// Appends the checkpoint to the terrain's object list: a trigger that lights its mark and keeps the spot to respawn at.
	public static void AddCheckpointPiece(TerrainControl control)
	{
		GameObject gate = TrackPiece("Checkpoint", Mat("Checkpoint"));
		gate.GetComponent<BoxCollider>().isTrigger = true;
		gate.AddComponent<AudioSource>();
		Checkpoint checkpoint = gate.AddComponent<Checkpoint>();
		checkpoint.onMesh = Solid("On", gate.transform);
		checkpoint.onMesh.SetActive(false);
		checkpoint.obstacleRenderer = gate.transform.Find("Obstacle").GetComponent<Renderer>();
		checkpoint.checkSound = Sound("Check", 1f);
		control.obstaclesTerrain = control.obstaclesTerrain.Concat(new[] { gate }).ToArray();
	}

	// Appends the log roller (it turns under the wheels, held until play starts) and the gas clouds (a head in the toxic gas coughs
	// and dies, in the stun gas it is stunned) to the terrain's object list.
	public static void AddRidingPieces(TerrainControl control)
	{
		GameObject roller = TrackPiece("Roller", control.obstaclesMaterials[0]);
		Transform obstacle = roller.transform.Find("Obstacle");
		GameObject log = Moving("Log", obstacle, 10f);
		log.transform.localPosition = Vector3.up * 0.6f;
		HingeJoint axle = log.AddComponent<HingeJoint>();
		axle.axis = Vector3.forward;
		axle.connectedBody = obstacle.GetComponent<Rigidbody>();
		log.GetComponent<AudioSource>().clip = Sound("Roller", 1f);
		log.GetComponent<AudioSource>().loop = true;
		log.AddComponent<RollerSound>();
		GameObject[] pieces = { roller, TrackPiece("Gas", control.obstaclesMaterials[0]), TrackPiece("StunGas", control.obstaclesMaterials[0]) };
		for (int i = 1; i < pieces.Length; i++)
		{
			GameObject cloud = Part("Cloud", pieces[i].transform.Find("Obstacle"), Vector3.up);
			cloud.AddComponent<BoxCollider>().isTrigger = true;
			cloud.AddComponent<AudioSource>().clip = Sound("Gas", 2f);
			cloud.GetComponent<AudioSource>().loop = true;
			GasControl gas = cloud.AddComponent<GasControl>();
			gas.gasEmiters = new[] { Part("Puff1", cloud.transform, Vector3.zero).AddComponent<ParticleSystem>(), Part("Puff2", cloud.transform, Vector3.up).AddComponent<ParticleSystem>() };
			gas.isKillerGas = i == 1;
		}
		control.obstaclesTerrain = control.obstaclesTerrain.Concat(pieces).ToArray();
	}
}
