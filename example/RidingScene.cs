// Riding, crash and respawn, and the cameras of the Game scene: the GameCamera on the Main Camera with its music and
// the listener it moves, the touch controls, the checkpoint piece of the tracks, the obstacles' hit sounds, and what
// the live bike still needs (its frame collider, the rider's animations, a loose body for each helmet). Art and sound
// are blank placeholders.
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
		follow.audioListen.transform.SetParent(camera.transform, false);
		follow.audioListen.AddComponent<AudioListener>();
		follow.audioListen.AddComponent<AudioSource>();
		follow.audioListen.AddComponent<ListenerController>();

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
}
