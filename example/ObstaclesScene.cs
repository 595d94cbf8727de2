// The obstacles and the scenery of the Game scene. The moving track pieces join the terrain's object list after the level's
// plain pieces (a track names them by those indexes); each keeps its script on the part its code expects (the Obstacle,
// or a part under it, two levels below the piece's scaled root). The scenery: clouds, birds, the zeppelin, lights, letters.
// Art and sound are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Names of the moving track pieces, appended to the terrain's object list (a track names a piece by its index there).
	public static readonly string[] ObstaclePieces = { "Tesla", "Guillotine", "Flipper", "Elevator", "Lift", "Mill", "Treadmill", "Spikes", "ExplosiveBar", "Mine", "FallingPlank", "Trailer" };

	static partial void BuildObstacles(GameObject manager)
	{
		TerrainControl control = GameObject.Find("Terrains").GetComponent<TerrainControl>();

		// Scenery: the zeppelin of the wooden track and the flocks of birds (both placed by the terrains), the clouds, the main light.
		Transform zeppelin = control.terrains[3].GetComponent<WoodTrack>().zeppelin;
		zeppelin.gameObject.AddComponent<ZepAnimator>();
		SwitchMaterials(zeppelin.gameObject);
		Rotate propeller = Part("Propeller", zeppelin, new Vector3(-0.5f, 0f, 0f)).AddComponent<Rotate>();
		propeller.propeller = true;
		propeller.rotationspeed = new Vector3(720f, 0f, 0f);
		GameObject beacon = Part("Beacon", zeppelin, new Vector3(0f, 0.5f, 0f));
		beacon.AddComponent<Light>().intensity = 0.5f;
		beacon.AddComponent<StrobeLight>();
		GameObject exhaust = Part("Exhaust", zeppelin, new Vector3(-0.5f, -0.2f, 0f));
		exhaust.AddComponent<ParticleSystem>();
		exhaust.AddComponent<IntermitentEmiter>();
		foreach (GameObject flock in control.birds)
		{
			GameObject bird = flock.transform.Find("Sound").gameObject;
			Animation wings = bird.AddComponent<Animation>();
			// Gliding is the default clip, the one Play() starts again after a pause.
			wings.clip = new AnimationClip { name = "Planeo", length = 1f };
			wings.AddClip(wings.clip, "Planeo");
			wings.AddClip(new AnimationClip { name = "Aleteo", length = 0.5f }, "Aleteo");
			BirdControl flight = bird.AddComponent<BirdControl>();
			flight.linearSpeed = 40f;
			flight.angleSpeed = 20f;
		}
		for (int i = 0; i < 3; i++)
		{
			GameObject cloud = Solid("Cloud" + (i + 1), null);
			cloud.transform.position = new Vector3(-20000f + 20000f * i, 2500f, 8000f);
			cloud.transform.localScale = new Vector3(3000f, 800f, 1f);
			cloud.AddComponent<CloudAnimator>();
			SwitchMaterials(cloud);
		}
		GameObject.Find("Directional Light").AddComponent<LightMobileAdaptor>();

		// The game's name in letters that turn when the pointer passes over them (and by themselves in VR), with a pad button.
		GameObject logo = new GameObject("Logo");
		logo.transform.position = new Vector3(0f, 400f, 600f);
		for (int i = 0; i < 4; i++)
		{
			GameObject letter = Solid("Letter" + (i + 1), logo.transform);
			letter.transform.localPosition = new Vector3(i * 60f, 0f, 0f);
			letter.transform.localScale = Vector3.one * 50f;
			letter.AddComponent<BoxCollider>();
			letter.AddComponent<LetterAnimation>().animateOnVR = true;
		}
		GameObject padButton = new GameObject("PadButton");
		padButton.AddComponent<Button>();
		padButton.AddComponent<ButtonColorsPAD>();
	}

	// The "Pruebas" scene: the test bench where the pieces are tried outside a run (camera ready, pads read, time sped up).
	static void BuildPruebas()
	{
		MainCamera();
		new GameObject("Pruebas").AddComponent<Pruebas>();
	}

	// Appends the moving pieces to the terrain's object list.
	public static void AddObstaclePieces(TerrainControl control)
	{
		GameObject[] pieces = new GameObject[control.obstaclesTerrain.Length + ObstaclePieces.Length];
		control.obstaclesTerrain.CopyTo(pieces, 0);
		for (int i = 0; i < ObstaclePieces.Length; i++)
		{
			GameObject piece = TrackPiece(ObstaclePieces[i], control.obstaclesMaterials[0]);
			ObstaclePiece(ObstaclePieces[i], piece.transform.Find("Obstacle"));
			pieces[control.obstaclesTerrain.Length + i] = piece;
		}
		control.obstaclesTerrain = pieces;
	}

	// The parts and scripts of each moving piece, on or under its Obstacle.
	static void ObstaclePiece(string name, Transform obstacle)
	{
		switch (name)
		{
			case "Tesla":
			{
				GameObject spark = Part("Spark", obstacle, new Vector3(0f, 2f, 0f));
				spark.AddComponent<ParticleSystem>();
				AudioSource hum = spark.AddComponent<AudioSource>();
				hum.clip = Sound("TeslaHum", 2f);
				hum.loop = true;
				TeslaCoil coil = spark.AddComponent<TeslaCoil>();
				coil.chargeTime = 2f;
				coil.shotTime = 1f;
				coil.maxDistance = 150f;
				coil.zapSound = Sound("Zap", 0.5f);
				coil.endLight = Part("EndLight", spark.transform, Vector3.zero).AddComponent<Light>();
				break;
			}
			case "Guillotine":
			{
				GameObject blade = Moving("Blade", obstacle, 5f);
				blade.AddComponent<ConfigurableJoint>().linearLimit = new SoftJointLimit { limit = 80f };
				Guillotine guillotine = blade.AddComponent<Guillotine>();
				guillotine.fallForce = 4000f;
				guillotine.upForce = 1500f;
				guillotine.waitTime = 1f;
				guillotine.risingSound = Sound("Rising", 1f);
				break;
			}
			case "Flipper":
			{
				GameObject flipper = Moving("Flipper", obstacle, 5f);
				flipper.AddComponent<HingeJoint>().axis = Vector3.forward;
				flipper.GetComponent<AudioSource>().clip = Sound("Kick", 0.5f);
				Flipper script = flipper.AddComponent<Flipper>();
				script.pushTorque = 2000f;
				script.delayTime = 0.5f;
				script.waitTime = 0.5f;
				break;
			}
			case "Elevator":
			{
				GameObject platform = Moving("Platform", obstacle, 20f);
				platform.AddComponent<ConfigurableJoint>().linearLimit = new SoftJointLimit { limit = 150f };
				platform.GetComponent<AudioSource>().clip = Sound("Motor", 2f);
				Elevator elevator = platform.AddComponent<Elevator>();
				elevator.force = 1f;
				elevator.waitTime = 1f;
				break;
			}
			case "Lift":
			{
				GameObject platform = Moving("Platform", obstacle, 20f);
				platform.AddComponent<ConfigurableJoint>().linearLimit = new SoftJointLimit { limit = 10f };
				Lift lift = platform.AddComponent<Lift>();
				lift.pushForce = 3000f;
				lift.delayTime = 0.5f;
				lift.waitTime = 1f;
				lift.upListSound = Sound("LiftUp", 0.5f);
				lift.downLiftSound = Sound("LiftDown", 0.5f);
				break;
			}
			case "Mill":
			{
				GameObject blades = Moving("Blades", obstacle, 10f);
				blades.AddComponent<HingeJoint>().axis = Vector3.forward;
				blades.AddComponent<MillController>();
				// The blades' whir, pitched by their spin.
				AudioSource whir = Part("Whir", blades.transform, Vector3.zero).AddComponent<AudioSource>();
				whir.clip = Sound("MillWhir", 1f);
				whir.loop = true;
				whir.gameObject.AddComponent<HingeSound>();
				break;
			}
			case "Treadmill":
			{
				obstacle.gameObject.AddComponent<AudioSource>();
				GameObject belt = Part("Belt", obstacle, Vector3.zero);
				belt.AddComponent<MeshRenderer>().sharedMaterial = Mat("Belt");
				belt.AddComponent<TreadmillTexture>().movSpeed = 0.5f;
				foreach (string roller in new[] { "Rodillo 1", "Rodillo 2" })
				{
					GameObject body = Moving(roller, belt.transform, 2f);
					body.transform.localPosition = new Vector3(roller == "Rodillo 1" ? -0.8f : 0.8f, 0f, 0f);
					body.AddComponent<HingeJoint>().axis = Vector3.forward;
					body.GetComponent<AudioSource>().clip = Sound("Belt", 2f);
					body.AddComponent<ThreadmillControl>().mySound = Sound("Roller", 0.5f);
				}
				GameObject gear = Part("Gear", belt.transform, Vector3.zero);
				gear.AddComponent<MeshRenderer>().sharedMaterial = Mat("Gear");
				gear.AddComponent<ThreadmillControl>();
				break;
			}
			case "Spikes":
			{
				GameObject spikes = Part("Spikes", obstacle, new Vector3(0f, 0.3f, 0f));
				spikes.AddComponent<BoxCollider>().isTrigger = true;
				spikes.AddComponent<AudioSource>();
				spikes.AddComponent<SpikesControl>().popSound = Sound("Pop", 0.5f);
				break;
			}
			case "ExplosiveBar":
			case "Mine":
			{
				// The blast pushes the bodies within its radius; the bar's collider parts and fuse go with it.
				obstacle.gameObject.AddComponent<AudioSource>();
				obstacle.gameObject.AddComponent<Detonator>();
				DetonatorForce force = obstacle.gameObject.AddComponent<DetonatorForce>();
				force.power = 15000f;
				force.radius = 100f;
				GameObject fuse = Part("Fuse", obstacle, new Vector3(0f, 0.5f, 0f));
				Renderer[] others = { fuse.AddComponent<MeshRenderer>() };
				if (name == "Mine")
				{
					ElementDetonator mine = obstacle.gameObject.AddComponent<ElementDetonator>();
					mine.sndExplosion = Sound("Explosion", 2f);
					mine.otherRenderers = others;
					break;
				}
				GameObject parts = Part("Collider", obstacle, Vector3.zero);
				for (int i = 1; i <= 2; i++) Part("Part" + i, parts.transform, new Vector3(i * 0.5f - 0.75f, 0f, 0f)).AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 2f);
				BarDetonator bar = obstacle.gameObject.AddComponent<BarDetonator>();
				bar.sndExplosion = Sound("Explosion", 2f);
				bar.obstacleSound = Sound("BarHit", 0.5f);
				bar.otherRenderers = others;
				break;
			}
			case "FallingPlank":
			{
				GameObject plank = Moving("Plank", obstacle, 10f);
				plank.AddComponent<MeshRenderer>();
				plank.AddComponent<PlankControl>();
				break;
			}
			case "Trailer":
			{
				GameObject cart = Moving("Cart", obstacle, 20f);
				cart.transform.localPosition = new Vector3(-1.2f, 0f, 0f);
				cart.AddComponent<MeshRenderer>();
				cart.AddComponent<HingeJoint>().connectedBody = obstacle.GetComponent<Rigidbody>();
				cart.GetComponent<AudioSource>().clip = Sound("CartWheel", 0.3f);
				RecordedSoundNew sound = cart.AddComponent<RecordedSoundNew>();
				sound.isTrailer = true;
				cart.AddComponent<TrailerControl>().recordedSoundNew = sound;
				break;
			}
		}
	}

	// An empty part under a parent, at a local position.
	static GameObject Part(string name, Transform parent, Vector3 at)
	{
		GameObject part = new GameObject(name);
		part.transform.SetParent(parent, false);
		part.transform.localPosition = at;
		return part;
	}

	// A moving body of a piece: rigidbody, collider and sound source (no mesh filter, so a static piece's merge leaves it alone).
	static GameObject Moving(string name, Transform parent, float mass)
	{
		GameObject part = Part(name, parent, Vector3.zero);
		part.AddComponent<Rigidbody>().mass = mass;
		part.AddComponent<BoxCollider>();
		part.AddComponent<AudioSource>();
		return part;
	}

	// The day, night and plain variants of a scenery object's material.
	static void SwitchMaterials(GameObject scenery)
	{
		SwitchMaterial materials = scenery.AddComponent<SwitchMaterial>();
		materials.plainMat = Mat(scenery.name + "Plain");
		materials.nightMat = Mat(scenery.name + "Night");
		materials.plainNightMat = Mat(scenery.name + "PlainNight");
	}
}
