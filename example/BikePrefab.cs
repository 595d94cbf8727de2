// The bike prefabs: Moto (the live bike and its rider, spawned by the Spawner), Moto_Static (the bike left behind when
// the rider falls off, also the replay's bike), Moto_StaticGH (its ghost copy), Moto_TRS (the ghost copy of the live bike),
// and MotoGhost (the editor's preview). Art and sound are blank placeholders.
//
// Moto                      Rigidbody (the frame), Moto2, AudioSource, ConfigurableJoints holding the hands
//   TRIAL                   StyleControlBike (the Spawner sends it ChangeStyle), MotoSound, AudioSource
//     Smoke                 exhaust (Moto2.smokeEmmiter)
//     Dirt, Dust, DirtSmoke ParticleSystems with RecordedParticle (ParticleControl's emitters)
//     RearWheel             Rigidbody, CapsuleCollider, ParticleControl, BackWheel, AudioSource; Llanta
//     Swingarm/ForkRear     ForkRear
//     Pinchazo Trasero      FlatTireControl (the flat rear tyre)
//     FrontLight            Light, SimpleSpotlight
//     Manubrio              Rigidbody, HingeJoint
//       FrontWheel          Rigidbody, SphereCollider, FrontWheel; Llanta
//       ForkFront           ForkFront (its Moto2 three parents up); Tubes: NoBounce following ForkFront
//       Pinchazo Delantero  FlatTireControl (the flat front tyre)
//   Rider (layer 13)        RiderAnimControl, Animation, StyleControlPilot, StyleControlHelmet; Body
//     Hips                  Rigidbody, PilotCollision (Moto2.rider); RiderCOM
//       Spine               PilotCollision (the torso)
//         Chest             GenericPartControl
//           Neck
//             Head          PilotHead, PilotCollision, RiderSound, SphereCollider; Helmet1..4 (Helmet); Ponytail (PonytailFix)
//           Left Arm/Left Elbow/Left Hand, Right Arm/Right Elbow/Right Hand   ShoulderControl, ElbowControl
//       Left Leg/Left Knee, Right Leg/Right Knee                             HipControl, KneeControl
//   Colliders               the bike's body colliders (the cameras follow them)
//   COM                     the frame's centre of mass
using UnityEngine;

public static partial class Scenes
{
	public class Bikes
	{
		public GameObject moto, motoStatic, motoStaticGhost, motoTRS, motoGhost;
	}

	// The bikes of the scene being built, for the other parts of the scene (the Recorder takes motoStatic and motoStaticGhost).
	public static Bikes bikes;

	// fireworks: the scene's "Fireworks", whose prefabs a flip sets off (none outside the Game scene).
	public static Bikes BuildBikePrefabs(RecordedFirework fireworks)
	{
		bikes = new Bikes();
		bikes.motoStatic = StaticBike("Moto_Static", false);
		bikes.motoStaticGhost = StaticBike("Moto_StaticGH", true);
		bikes.moto = LiveBike("Moto", "Rider", false, fireworks);
		bikes.motoTRS = LiveBike("Moto_TRS", "RiderGH", true, fireworks);
		bikes.motoGhost = StaticBike("MotoGhost", false);
		bikes.motoGhost.AddComponent<GhostControl>();
		return bikes;
	}

	static Material[] Styles(string name, int count)
	{
		Material[] styles = new Material[count];
		for (int i = 0; i < count; i++) styles[i] = Mat(name + (i + 1));
		return styles;
	}

	static Rigidbody Body(GameObject part, float mass)
	{
		Rigidbody body = part.AddComponent<Rigidbody>();
		body.mass = mass;
		return body;
	}

	static ParticleSystem Emitter(string name, Transform parent)
	{
		GameObject emitter = new GameObject(name);
		emitter.transform.SetParent(parent, false);
		return emitter.AddComponent<ParticleSystem>();
	}

	// A ragdoll part: a rigidbody joined to its parent part.
	static GameObject Limb(string name, Transform parent, Vector3 at, float mass)
	{
		GameObject limb = Solid(name, parent);
		limb.transform.localPosition = at;
		Body(limb, mass);
		if (name == "Head") limb.AddComponent<SphereCollider>().radius = 0.1f;
		else limb.AddComponent<CapsuleCollider>().radius = 0.08f;
		CharacterJoint joint = limb.AddComponent<CharacterJoint>();
		joint.connectedBody = parent.GetComponent<Rigidbody>();
		return limb;
	}

	static GameObject LiveBike(string name, string riderName, bool ghost, RecordedFirework fireworks)
	{
		GameObject moto = Prefab(name);
		Rigidbody frame = Body(moto, 80f);
		moto.AddComponent<AudioSource>().loop = true;

		GameObject trial = Solid("TRIAL", moto.transform);
		trial.AddComponent<AudioSource>().clip = Sound("Running", 2f);
		trial.AddComponent<StyleControlBike>().styles = Styles("Bike", 4);
		ParticleSystem exhaust = Emitter("Smoke", trial.transform);
		ParticleSystem dirt = Emitter("Dirt", trial.transform);
		ParticleSystem dust = Emitter("Dust", trial.transform);
		ParticleSystem dirtSmoke = Emitter("DirtSmoke", trial.transform);

		GameObject rearWheel = Solid("RearWheel", trial.transform);
		rearWheel.transform.localPosition = new Vector3(-0.7f, -0.3f, 0f);
		Rigidbody rear = Body(rearWheel, 10f);
		rearWheel.AddComponent<CapsuleCollider>().radius = 0.35f;
		rearWheel.AddComponent<AudioSource>();
		Solid("Llanta", rearWheel.transform);
		// The rear shock's pivot, a little below the rear wheel's axle: it rests at about 356°, inside the band ForkRear handles.
		GameObject swingarm = new GameObject("Swingarm");
		swingarm.transform.SetParent(trial.transform, false);
		swingarm.transform.localPosition = new Vector3(0f, -0.35f, 0f);
		// The flat tyres are hidden until FlatTireControl shows them.
		GameObject rearFlat = Solid("Pinchazo Trasero", trial.transform);
		rearFlat.GetComponent<Renderer>().enabled = false;
		GameObject frontLight = Solid("FrontLight", trial.transform);
		frontLight.AddComponent<Light>().type = LightType.Spot;

		GameObject manubrio = Solid("Manubrio", trial.transform);
		manubrio.transform.localPosition = new Vector3(0.5f, 0.2f, 0f);
		Body(manubrio, 5f);
		manubrio.AddComponent<HingeJoint>().connectedBody = frame;
		GameObject frontWheel = Solid("FrontWheel", manubrio.transform);
		frontWheel.transform.localPosition = new Vector3(0.3f, -0.5f, 0f);
		Rigidbody front = Body(frontWheel, 8f);
		frontWheel.AddComponent<SphereCollider>().radius = 0.35f;
		Solid("Llanta", frontWheel.transform);
		GameObject forkFront = Solid("ForkFront", manubrio.transform);
		GameObject frontFlat = Solid("Pinchazo Delantero", manubrio.transform);
		frontFlat.GetComponent<Renderer>().enabled = false;

		GameObject colliders = new GameObject("Colliders");
		colliders.transform.SetParent(moto.transform, false);
		colliders.AddComponent<BoxCollider>().size = new Vector3(1.6f, 0.6f, 0.3f);
		GameObject com = new GameObject("COM");
		com.transform.SetParent(moto.transform, false);
		com.transform.localPosition = new Vector3(0f, -0.2f, 0f);

		// The rider.
		GameObject rider = new GameObject(riderName);
		rider.transform.SetParent(moto.transform, false);
		Animation animation = rider.AddComponent<Animation>();
		foreach (string clip in new[] { "Riding", "Pain", "Happy" }) animation.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
		GameObject hips = Solid("Hips", rider.transform);
		hips.transform.localPosition = new Vector3(-0.1f, 0.6f, 0f);
		Rigidbody hipsBody = Body(hips, 15f);
		hips.AddComponent<CapsuleCollider>();
		GameObject riderCom = new GameObject("RiderCOM");
		riderCom.transform.SetParent(hips.transform, false);
		GameObject spine = Limb("Spine", hips.transform, new Vector3(0f, 0.2f, 0f), 10f);
		GameObject chest = Limb("Chest", spine.transform, new Vector3(0f, 0.2f, 0f), 10f);
		GameObject neck = Limb("Neck", chest.transform, new Vector3(0f, 0.2f, 0f), 2f);
		GameObject head = Limb("Head", neck.transform, new Vector3(0f, 0.1f, 0f), 4f);
		head.AddComponent<AudioSource>();
		GameObject[] helmets = new GameObject[4];
		for (int i = 0; i < 4; i++) helmets[i] = Solid("Helmet" + (i + 1), head.transform);
		GameObject ponytail = Solid("Ponytail", head.transform);
		GameObject leftArm = Limb("Left Arm", chest.transform, new Vector3(0f, 0.15f, -0.2f), 2f);
		GameObject leftElbow = Limb("Left Elbow", leftArm.transform, new Vector3(0.2f, -0.1f, 0f), 1.5f);
		GameObject leftHand = Limb("Left Hand", leftElbow.transform, new Vector3(0.2f, 0f, 0f), 0.5f);
		GameObject rightArm = Limb("Right Arm", chest.transform, new Vector3(0f, 0.15f, 0.2f), 2f);
		GameObject rightElbow = Limb("Right Elbow", rightArm.transform, new Vector3(0.2f, -0.1f, 0f), 1.5f);
		GameObject rightHand = Limb("Right Hand", rightElbow.transform, new Vector3(0.2f, 0f, 0f), 0.5f);
		GameObject leftLeg = Limb("Left Leg", hips.transform, new Vector3(0.1f, -0.2f, -0.15f), 5f);
		GameObject leftKnee = Limb("Left Knee", leftLeg.transform, new Vector3(0.1f, -0.3f, 0f), 3f);
		GameObject rightLeg = Limb("Right Leg", hips.transform, new Vector3(0.1f, -0.2f, 0.15f), 5f);
		GameObject rightKnee = Limb("Right Knee", rightLeg.transform, new Vector3(0.1f, -0.3f, 0f), 3f);
		Solid("Body", rider.transform);
		foreach (Transform part in rider.GetComponentsInChildren<Transform>()) part.gameObject.layer = 13;
		foreach (GameObject hand in new[] { leftHand, rightHand })
		{
			ConfigurableJoint grip = moto.AddComponent<ConfigurableJoint>();
			grip.connectedBody = hand.GetComponent<Rigidbody>();
		}

		StyleControlPilot pilotStyle = rider.AddComponent<StyleControlPilot>();
		pilotStyle.styles1 = Styles("Pilot", 4);
		pilotStyle.styles2 = Styles("PilotSkin", 4);
		StyleControlHelmet helmetStyle = rider.AddComponent<StyleControlHelmet>();
		helmetStyle.ponytail = ponytail;
		helmetStyle.helmets = helmets;
		helmetStyle.styles1 = Styles("HelmetA", 4);
		helmetStyle.styles2 = Styles("HelmetB", 4);
		helmetStyle.styles3 = Styles("HelmetC", 4);
		helmetStyle.styles4 = Styles("HelmetD", 4);
		Solid("Tubes", manubrio.transform).AddComponent<NoBounce>().parentCollider = forkFront;
		// A ghost copy only follows the live bike (a Replicator on each part but the light, which is off by day; NoBounce adds its
		// own) and takes the styles.
		if (ghost)
		{
			foreach (Transform part in moto.GetComponentsInChildren<Transform>(true))
				if (part != moto.transform && part.GetComponent<NoBounce>() == null && part.GetComponent<Light>() == null) part.gameObject.AddComponent<Replicator>();
			return moto;
		}

		// The bike's scripts.
		Moto2 moto2 = moto.AddComponent<Moto2>();
		moto2.rearWheel = rear;
		moto2.frontWheel = front;
		moto2.rider = hipsBody;
		moto2.counterTorque = 400f;
		moto2.riderCenterOfMass = riderCom.transform;
		moto2.centerOfMass = com.transform;
		moto2.maxAngularSpeed = 9f;
		moto2.smokeEmmiter = exhaust;
		moto2.sndStartBike = Sound("StartBike", 1.5f);
		moto2.sndRunningBike = Sound("RunningBike", 2f);
		moto2.sndFadeBike = Sound("FadeBike", 1.5f);
		moto2.fireworks = fireworks != null ? fireworks.FireworkSimple : new Transform[0];
		MotoSound motoSound = trial.AddComponent<MotoSound>();
		motoSound.sndIdleExplodBike = Sound("IdleBike", 1f);
		motoSound.crashedSound = Sound("CrashedBike", 1f);
		motoSound.fadeSound = Sound("FadeBike", 1.5f);
		motoSound.kickSound = Sound("KickBike", 0.5f);

		foreach (ParticleSystem emitter in new[] { dirt, dust }) emitter.gameObject.AddComponent<RecordedParticle>().bikeParticleEmitter = emitter;
		ParticleControl particles = rearWheel.AddComponent<ParticleControl>();
		particles.bikeParticleEmitter = dirt;
		particles.dustEmitter = dust;
		particles.smokeEmitter = dirtSmoke;
		particles.frontLight = frontLight;
		particles.wheelSound = Sound("Wheel", 1f);
		particles.flatWheelSound = Sound("FlatWheel", 1f);
		particles.dirtskidSound = Sound("DirtSkid", 1f);
		particles.roadskidSound = Sound("RoadSkid", 1f);
		rearWheel.AddComponent<BackWheel>();
		frontWheel.AddComponent<FrontWheel>();
		frontLight.AddComponent<SimpleSpotlight>();

		ForkFront forkFrontScript = forkFront.AddComponent<ForkFront>();
		forkFrontScript.frontWheel = frontWheel.transform;
		forkFrontScript.visualwheel = frontWheel.transform.Find("Llanta");
		forkFrontScript.flatwheel = frontFlat.transform;
		forkFrontScript.compSound = Sound("ForkIn", 0.3f);
		forkFrontScript.decompSound = Sound("ForkOut", 0.3f);
		GameObject forkRear = Solid("ForkRear", swingarm.transform);
		ForkRear forkRearScript = forkRear.AddComponent<ForkRear>();
		forkRearScript.backWheel = rearWheel.transform;
		forkRearScript.compSound = Sound("ShockIn", 0.3f);
		forkRearScript.decompSound = Sound("ShockOut", 0.3f);
		rearFlat.AddComponent<FlatTireControl>();
		frontFlat.AddComponent<FlatTireControl>();

		// The rider's scripts.
		RiderAnimControl anim = rider.AddComponent<RiderAnimControl>();
		anim.animationSpeed = 1f;
		anim.leftHand = leftHand.transform;
		anim.rightHand = rightHand.transform;
		anim.staticBike = bikes.motoStatic;
		anim.staticGhostBike = bikes.motoStaticGhost;
		anim.head = head.GetComponent<CharacterJoint>();
		anim.torso = spine.GetComponent<CharacterJoint>();
		anim.leftArm = leftArm.GetComponent<CharacterJoint>();
		anim.leftElbow = leftElbow.GetComponent<CharacterJoint>();
		anim.rightArm = rightArm.GetComponent<CharacterJoint>();
		anim.rightElbow = rightElbow.GetComponent<CharacterJoint>();
		anim.leftHip = leftLeg.GetComponent<CharacterJoint>();
		anim.rightHip = rightLeg.GetComponent<CharacterJoint>();
		anim.leftKnee = leftKnee.GetComponent<CharacterJoint>();
		anim.rightKnee = rightKnee.GetComponent<CharacterJoint>();
		foreach (GameObject helmet in helmets) helmet.AddComponent<Helmet>().colliders = colliders;
		ponytail.AddComponent<PonytailFix>().toFollow = head.transform;

		foreach (GameObject part in new[] { hips, spine, head })
		{
			PilotCollision collision = part.AddComponent<PilotCollision>();
			collision.root = rider;
			collision.maxMommentum = 300f;
		}
		head.AddComponent<PilotHead>();
		RiderSound riderSound = head.AddComponent<RiderSound>();
		riderSound.painSounds = new[] { Sound("Pain1", 0.5f), Sound("Pain2", 0.5f) };
		riderSound.boneSoundClip = Sound("Bone", 0.3f);
		riderSound.coughSound = Sound("Cough", 1f);
		chest.AddComponent<GenericPartControl>();
		foreach (GameObject arm in new[] { leftArm, rightArm }) arm.AddComponent<ShoulderControl>().shoulderTorque = 50f;
		foreach (GameObject elbow in new[] { leftElbow, rightElbow }) elbow.AddComponent<ElbowControl>().elbowTorque = 30f;
		foreach (GameObject leg in new[] { leftLeg, rightLeg }) leg.AddComponent<HipControl>().hipTorque = 200f;
		foreach (GameObject knee in new[] { leftKnee, rightKnee }) knee.AddComponent<KneeControl>().kneeTorque = 100f;
		return moto;
	}

	// A bike without rider: the bike left after a crash (and in the replay), its ghost, and the editor's preview.
	static GameObject StaticBike(string name, bool ghost)
	{
		GameObject moto = Prefab(name);
		Body(moto, 80f);
		moto.AddComponent<AudioSource>().clip = Sound("IdleBike", 1f);
		GameObject trial = Solid("TRIAL", moto.transform);
		trial.AddComponent<StyleControlBike>().styles = Styles("Bike", 4);
		Emitter("Smoke", trial.transform);
		foreach (string part in new[] { "S_RearWheel", "S_Manubrio", "S_Pinchazo Trasero", "S_Pinchazo Delantero" })
		{
			GameObject piece = Solid(part, trial.transform);
			if (ghost) piece.AddComponent<GhostDuplicator>();
		}
		GameObject frontWheel = Solid("S_FrontWheel", trial.transform.Find("S_Manubrio"));
		if (ghost) frontWheel.AddComponent<GhostDuplicator>();
		if (!ghost && name == "Moto_Static")
		{
			MotoSound sound = moto.AddComponent<MotoSound>();
			sound.isCrashedBike = true;
			sound.sndIdleExplodBike = Sound("IdleBike", 1f);
			sound.crashedSound = Sound("CrashedBike", 1f);
			sound.fadeSound = Sound("FadeBike", 1.5f);
			sound.kickSound = Sound("KickBike", 0.5f);
			// Keeps the crash sounds of the run in the Recorder and plays them in the replay.
			moto.AddComponent<RecordedCrash>();
		}
		return moto;
	}
}
