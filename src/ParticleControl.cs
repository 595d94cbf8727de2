/*
 * Drives the per-bike and per-rider behaviours of a trial bike game: wheel particles and tyre
 * sounds, spawning and respawning bikes after crashes, material styles, elbow torque from the
 * balance input, and ghost bike movement. ParticleControl's collision callbacks record which
 * ground layer the wheel touches. Its Update reads those flags to start or stop emitters and pick
 * the audio clip, and the callbacks also write shared per-player wheel state into Moto2's statics.
 * Spawner's Update does nothing until Begin has created its dump list and set canBeginTracking.
 * After that, a crash flag in GUISettingss starts Respawn, which waits and then runs InstanceBike.
 * Several parts register with Recorder only when the loaded scene is "Game".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Sits on a rear wheel below an ancestor whose name contains "Moto". It keeps surface flags that
/// the collision callbacks set and Update reads every frame.
/// </summary>
[Serializable]
public class ParticleControl : MonoBehaviour
{
	public ParticleSystem bikeParticleEmitter;
	public ParticleSystem dustEmitter;
	public ParticleSystem smokeEmitter;
	public GameObject frontLight;
	public AudioClip wheelSound;
	public AudioClip flatWheelSound;
	public AudioClip dirtskidSound;
	public AudioClip roadskidSound;
	/// <summary>
	/// Count of contact points from the last OnCollisionStay that got past the popped-wheel check.
	/// </summary>
	public int tempContacts;
	/// <summary>
	/// Limit in both directions for the sideways particle velocity derived from the wheel's angular
	/// velocity.
	/// </summary>
	float maxParticleSpeed;
	/// <summary>
	/// True when the terrain index is 3. This changes how layer 10 is classified and turns off
	/// sound on the dirt particle recorder.
	/// </summary>
	bool isWoodTrack;
	/// <summary>
	/// Set while touching layer 10 on a non-wood terrain; it drives the dirt particles and the dirt
	/// and wheel sounds.
	/// </summary>
	bool isOnTrack;
	/// <summary>
	/// Set while touching layer 11, or layer 10 on wood; it drives the road skid sound.
	/// </summary>
	bool isOnSolid;
	ParticleSystemRenderer patRenderer;
	ParticleSystemRenderer dustRenderer;
	ParticleSystemRenderer smokeRenderer;
	Rigidbody myRigidbody;
	bool isInGame;
	Transform myTransform;
	RecordedParticle recorder;
	RecordedParticle recorder2;
	AudioSource myAudio;
	/// <summary>
	/// Latches true once the rear wheel is flagged popped. After that the track and solid branches
	/// stop changing the clip, so the flat-wheel sound stays.
	/// </summary>
	bool soundChanged;
	/// <summary>
	/// Time of the last exit from the track layer; Update waits one second past it before stopping
	/// effects while off the ground.
	/// </summary>
	float offsetTime;
	Moto2 moto2;
	float prevRotation;
	
	public ParticleControl()
	{
		this.maxParticleSpeed = 20f;
	}
	
	public virtual void Start()
	{
		// Both emitters start stopped; Update plays them only while the wheel spins on track under
		// throttle.
		this.bikeParticleEmitter.Stop();
		this.dustEmitter.Stop();
		((ParticleSystemRenderer)this.dustEmitter.GetComponent(typeof(ParticleSystemRenderer))).maxParticleSize = 2f;
		this.myTransform = this.transform;
		this.myAudio = this.GetComponent<AudioSource>();
		this.myAudio.volume = GUISettingss.volumeFX;
		this.myAudio.clip = this.wheelSound;
		
		// Walk up to the bike root to reach its controller
		Transform temp = this.transform;
		// Climbs parents until a name contains "Moto", so moto2 is the bike's Moto2, whose
		// motorInput and playerNumber are read later.
		while (!temp.name.Contains("Moto"))
		{
			temp = temp.parent;
		}
		this.moto2 = (Moto2)temp.gameObject.GetComponent(typeof(Moto2));
		temp = null;
		
		// The terrain index comes from TerrainControl on "Terrains", but on the first run of the
		// "Game" scene the menu's selected terrain takes its place.
		int terrainIndex = ((TerrainControl)GameObject.Find("Terrains").GetComponent(typeof(TerrainControl))).GetTerrainIndex();
		if (Application.loadedLevelName == "Game" && GUISettingss.firstTime)
		{
			terrainIndex = GUISettingss.selectedTerrain;
		}
		this.isWoodTrack = terrainIndex == 3;
		this.patRenderer = (ParticleSystemRenderer)this.bikeParticleEmitter.GetComponent(typeof(ParticleSystemRenderer));
		this.dustRenderer = (ParticleSystemRenderer)this.dustEmitter.GetComponent(typeof(ParticleSystemRenderer));
		this.smokeRenderer = (ParticleSystemRenderer)this.smokeEmitter.GetComponent(typeof(ParticleSystemRenderer));
		
		// Tint dust and dirt particles to match the terrain and lighting
		if (Application.loadedLevelName == "Game" && GUISettingss.nightMode)
		{
			// Night mode in the game scene turns the front light on, darkens smoke, and gives dust
			// and dirt darker tints per terrain. Indexes other than 0 to 2, wood included, keep
			// the materials' own tint.
			this.frontLight.SetActiveRecursively(true);
			this.smokeRenderer.material.SetColor("_TintColor", new Color(0.1f, 0.1f, 0.1f));
			if (terrainIndex == 0)
			{
				this.dustRenderer.material.SetColor("_TintColor", new Color(0.231f, 0.129f, 0.051f, 0.188f));
				this.patRenderer.material.SetColor("_TintColor", new Color(0.106f, 0.056f, 0.023f, 0.5f));
			}
			else if (terrainIndex == 1)
			{
				this.dustRenderer.material.SetColor("_TintColor", new Color(0.29f, 0.278f, 0.235f, 0.188f));
				this.patRenderer.material.SetColor("_TintColor", new Color(0.157f, 0.157f, 0.157f, 0.5f));
			}
			else if (terrainIndex == 2)
			{
				this.dustRenderer.material.SetColor("_TintColor", new Color(0.337f, 0.239f, 0.133f, 0.118f));
				this.patRenderer.material.SetColor("_TintColor", new Color(0.239f, 0.184f, 0.113f, 0.5f));
			}
		}
		else
		{
			// Outside night mode the light is off and smoke keeps its tint, while dust and dirt
			// get the lighter tints for indexes 0 to 2.
			this.frontLight.SetActiveRecursively(false);
			if (terrainIndex == 0)
			{
				this.dustRenderer.material.SetColor("_TintColor", new Color(0.545f, 0.345f, 0.192f, 0.188f));
				this.patRenderer.material.SetColor("_TintColor", new Color(0.172f, 0.098f, 0.043f, 0.5f));
			}
			else if (terrainIndex == 1)
			{
				this.dustRenderer.material.SetColor("_TintColor", new Color(0.827f, 0.796f, 0.686f, 0.188f));
				this.patRenderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
			}
			else if (terrainIndex == 2)
			{
				this.dustRenderer.material.SetColor("_TintColor", new Color(1f, 0.761f, 0.486f, 0.118f));
				this.patRenderer.material.SetColor("_TintColor", new Color(0.627f, 0.478f, 0.286f, 0.5f));
			}
		}
		
		this.myRigidbody = this.GetComponent<Rigidbody>();
		this.isInGame = Application.loadedLevelName.Equals("Game");
		// In the game scene the wheel is registered with Recorder and the RecordedParticle
		// components on both emitters are cached. The dirt recorder plays sound except on wood.
		if (this.isInGame)
		{
			Recorder.Instance.RegisterRecordedObject(this.myTransform, (this.GetType()).ToString(), false, true);
			this.recorder = (RecordedParticle)this.bikeParticleEmitter.GetComponent(typeof(RecordedParticle));
			this.recorder2 = (RecordedParticle)this.dustEmitter.GetComponent(typeof(RecordedParticle));
			this.recorder.willPlaySound = !this.isWoodTrack;
		}
	}
	
	public virtual void Update()
	{
		// The "PRUEBAS" scene skips all wheel effects.
		if (Application.loadedLevelName == "PRUEBAS")
		{
			return;
		}
		// spin is the magnitude of the wheel's angular velocity in radians per second. onThrottle
		// needs more than 0.6 motor input in either direction, so reverse throttle counts too.
		float spin = this.myRigidbody.angularVelocity.magnitude;
		bool onThrottle = Mathf.Abs(this.moto2.motorInput) > 0.6f;
		
		if (this.isOnTrack)
		{
			// Spin above 0 covers almost any motion, so throttle decides emission; reaching the
			// end stops both emitters.
			if (spin > 0f && onThrottle && !GUISettingss.isEndReached)
			{
				if (!this.bikeParticleEmitter.isEmitting)
				{
					this.bikeParticleEmitter.Play();
				}
				if (!this.dustEmitter.isEmitting)
				{
					this.dustEmitter.Play();
				}
			}
			else
			{
				if (this.bikeParticleEmitter.isEmitting)
				{
					this.bikeParticleEmitter.Stop();
				}
				if (this.dustEmitter.isEmitting)
				{
					this.dustEmitter.Stop();
				}
			}
			
			// Throw particles along the wheel spin
			float particleSpeed = Mathf.Clamp(this.myRigidbody.angularVelocity.z * 5f, -this.maxParticleSpeed, this.maxParticleSpeed);
			// Particle speed is five times the z angular velocity, clamped to ±maxParticleSpeed: z
			// = 3 gives 15, z = -6 gives -30, clamped to -20. Module structs write through to
			// their particle system, so setting x on this copy takes effect.
			ParticleSystem.VelocityOverLifetimeModule velocity = this.bikeParticleEmitter.velocityOverLifetime;
			velocity.enabled = true;
			velocity.x = particleSpeed;
			// The dust emitter gets the same sideways speed.
			velocity = this.dustEmitter.velocityOverLifetime;
			velocity.enabled = true;
			velocity.x = particleSpeed;
			
			// After the end, outside replays, dust, dirt and audio stop and the clip goes back to
			// wheelSound.
			if (GUISettingss.isEndReached && !GUISettingss.isOnReplay)
			{
				if (this.dustEmitter.isEmitting)
				{
					this.dustEmitter.Stop();
				}
				this.myAudio.clip = this.wheelSound;
				this.bikeParticleEmitter.Stop();
				this.myAudio.Stop();
			}
			else if (spin > 0.5f && !GUISettingss.isEndReached)
			{
				// Above 0.5 spin the volume follows spin. While the flat sound is not active it is
				// raised straight away to 0.6 × spin × volumeFX, so the 0.1 factor only holds
				// after soundChanged.
				this.myAudio.volume = spin * 0.1f * GUISettingss.volumeFX;
				if (!this.soundChanged)
				{
					this.myAudio.volume = spin * 0.6f * GUISettingss.volumeFX;
					// Above 4 spin under throttle the dirt skid clip replaces the rolling wheel
					// clip.
					if (spin > 4f && onThrottle)
					{
						this.myAudio.clip = this.dirtskidSound;
					}
					else
					{
						this.myAudio.clip = this.wheelSound;
					}
				}
				if (!this.myAudio.isPlaying)
				{
					this.myAudio.Play();
				}
			}
			else
			{
				// Slow spin on track silences audio and restores the base volume.
				this.myAudio.Stop();
				this.myAudio.volume = GUISettingss.volumeFX;
			}
		}
		
		// Road surfaces have their own skid sound. This block runs after the track branch, so on a
		// frame with both flags set its clip, volume and stop or play win.
		if (this.isOnSolid && !this.soundChanged)
		{
			if (spin > 4f && onThrottle && !GUISettingss.isEndReached)
			{
				if (this.myAudio.clip != this.roadskidSound)
				{
					this.myAudio.clip = this.roadskidSound;
				}
				// Volume is 0.7 × spin and pitch is spin / 8: spin 8 gives pitch 1, spin 6 gives
				// 0.75. Pitch changes only while the source is already playing.
				this.myAudio.volume = spin * 0.7f * GUISettingss.volumeFX;
				if (this.myAudio.isPlaying)
				{
					this.myAudio.pitch = spin * 0.125f;
				}
				if (!this.myAudio.isPlaying)
				{
					this.myAudio.Play();
				}
			}
			else
			{
				// Below the skid threshold, or without throttle, the source stops and pitch and
				// volume reset.
				this.myAudio.Stop();
				this.myAudio.volume = GUISettingss.volumeFX;
				this.myAudio.pitch = 1f;
			}
		}
		
		// Switch to the flat tyre sound once the rear wheel pops
		if (!this.soundChanged)
		{
			// Popped state is kept per player in Moto2's statics. On the first frame it is seen,
			// the flat clip starts at base volume and pitch, and soundChanged keeps this from
			// repeating.
			if (this.moto2.playerNumber == 1 && Moto2.rearPopped || this.moto2.playerNumber == 2 && Moto2.rearPopped2)
			{
				this.soundChanged = true;
				this.myAudio.Stop();
				this.myAudio.pitch = 1f;
				this.myAudio.volume = GUISettingss.volumeFX;
				this.myAudio.clip = this.flatWheelSound;
				this.myAudio.Play();
			}
		}
		
		// Off both surfaces, effects stop only once a second has passed since offsetTime, so short
		// hops keep them running. offsetTime moves only when leaving the track layer.
		if (!this.isOnTrack && !this.isOnSolid && Time.time - this.offsetTime > 1f)
		{
			this.bikeParticleEmitter.Stop();
			if (this.dustEmitter.isEmitting)
			{
				this.dustEmitter.Stop();
			}
			this.myAudio.Stop();
			this.myAudio.pitch = 1f;
		}
	}
	
	/// <summary>
	/// Returns until Start has cached the bike's Moto2. Any contact marks this player's rear wheel
	/// as grounded, but the surface flags change only for layers 10 and 11.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collision)
	{
		if (this.moto2 == null)
		{
			return;
		}
		int layer = collision.gameObject.layer;
		if (!this.isWoodTrack && layer == 10)
		{
			this.isOnTrack = true;
		}
		// Wood tracks report their surface on layer 10 as solid ground, not as track, so wood uses
		// the road skid sound and never the dirt particles.
		// Only the ground layers change it: touching anything else keeps the surface the wheel is on.
		if (layer == 10 || layer == 11)
		{
			// On wood, layer 10 gives isOnSolid true; off wood, layer 10 gives false and layer 11
			// gives true.
			this.isOnSolid = (this.isWoodTrack && layer == 10) || layer == 11;
		}
		if (this.moto2.playerNumber == 1)
		{
			Moto2.isRearOnAir = false;
		}
		else
		{
			Moto2.isRearOnAir2 = false;
		}
	}
	
	/// <summary>
	/// Every physics step of contact keeps the grounded flag set, and a popped wheel also stores
	/// how the ground is tilted.
	/// </summary>
	public virtual void OnCollisionStay(Collision collision)
	{
		if (this.moto2 == null)
		{
			return;
		}
		if (this.moto2.playerNumber == 1 && Moto2.isRearOnAir)
		{
			Moto2.isRearOnAir = false;
		}
		if (this.moto2.playerNumber == 2 && Moto2.isRearOnAir2)
		{
			Moto2.isRearOnAir2 = false;
		}
		// Only a popped rear wheel follows the ground normal
		if (this.moto2.playerNumber == 1 && !Moto2.rearPopped || this.moto2.playerNumber == 2 && !Moto2.rearPopped2)
		{
			return;
		}
		ContactPoint[] contacts = collision.contacts;
		if (contacts.Length == 0)
		{
			return;
		}
		this.tempContacts = contacts.Length;
		// Turns world up onto the first contact's normal: flat ground (0,1,0) gives identity, and
		// a 45° slope gives a 45° tilt. The result goes to rearRot or rearRot2 by player.
		Quaternion groundRotation = Quaternion.FromToRotation(Vector3.up, contacts[0].normal);
		if (this.moto2.playerNumber == 1)
		{
			Moto2.rearRot = groundRotation;
		}
		else
		{
			Moto2.rearRot2 = groundRotation;
		}
	}
	
	/// <summary>
	/// Mirrors enter: leaving a ground layer clears its flag and stamps offsetTime for the track.
	/// Any exit marks the wheel airborne until a Stay from another contact clears it.
	/// </summary>
	public virtual void OnCollisionExit(Collision collision)
	{
		if (this.moto2 == null)
		{
			return;
		}
		int layer = collision.gameObject.layer;
		if (!this.isWoodTrack && layer == 10)
		{
			this.isOnTrack = false;
			this.offsetTime = Time.time;
		}
		if ((this.isWoodTrack && layer == 10) || layer == 11)
		{
			this.isOnSolid = false;
		}
		if (this.moto2.playerNumber == 1)
		{
			Moto2.isRearOnAir = true;
		}
		else
		{
			Moto2.isRearOnAir2 = true;
		}
	}
}
/// <summary>
/// Turns its object and children off at start unless night mode is on.
/// </summary>
[Serializable]
public class SimpleSpotlight : MonoBehaviour
{
	public virtual void Start()
	{
		if (!GUISettingss.nightMode)
		{
			this.gameObject.SetActiveRecursively(false);
		}
	}
}
/// <summary>
/// Creates and recreates one player's bike, selected by myID 1 or 2, optionally as a ghost. Begin
/// does the first spawn, and Update handles crash respawns, ghost rider cleanup and, in game mode
/// 1, the bike's glide toward the rider.
/// </summary>
[Serializable]
public class Spawner : MonoBehaviour
{
	/// <summary>
	/// Default names; Begin adds suffixes to them for player 2 or for ghosts.
	/// </summary>
	public Spawner()
	{
		this.staticName = "Moto_Static(Clone)";
		this.staticGhostName = "Moto_StaticGH(Clone)";
		this.riderName = "Rider";
		this.speed = 0.1f;
	}
	
		/// <summary>
		/// The latest glide velocity for player 1 and player 2, written each frame in game mode 1
		/// while the spawned bike moves toward the rider's hips.
		/// </summary>
		public static Vector3 vel1;
	public static Vector3 vel2;
	/// <summary>
	/// Indexed by this player's entry in GUISettingss.bike; ghostBikes is only used for player 2.
	/// </summary>
	public GameObject[] bikes;	// Drag your bikePrefab here
	public GameObject[] ghostBikes;	// Drag your bikePrefab here
	public float timeBeforeRestart;
	public bool canBeginTracking;
	public int myID;
	public bool isGhost;
	List<GameObject> dump;
	GameObject myBike;	// Don't mind this, I use them for DRY purposes of myBike.gameObject.GetComponent(typeof(Foo)).
	GameObject myRider;	// Don't mind this, I use them for DRY purposes of myRider.gameObject.GetComponent(typeof(Boo)).
	GameObject tempGO;
	/// <summary>
	/// The ghost rider kept from an earlier frame; Update destroys it once myRider refers to a
	/// different object.
	/// </summary>
	GameObject oldRyder;
	Transform cadera;
	Vector3 dir;
	string staticName;
	string staticGhostName;
	string riderName;
	string tempName;
	float offsetTime;
	float speed;
	/// <summary>
	/// Pilot index plus four times the bike index for this player, e.g. pilot 2 on bike 1 gives 6.
	/// </summary>
	int pilotIndex;
	/// <summary>
	/// Set when Respawn starts and cleared by InstanceBike, so each crash starts one respawn.
	/// </summary>
	bool hasStarted;
	bool isRestart;
	bool isStaticReleased;
	Coroutine runningCoroutine;
	
	public virtual void Update()
	{
		// Handles one dump entry per frame. A null entry is removed, and a live one is moved to y
		// 10000 and destroyed. It is removed on a later frame once Unity reports it as null.
		if(dump != null && dump.Count > 0 )
		{
				if(dump[0]==null)
				{
						dump.RemoveAt(0);
				}else
				{
						Vector3 temp = dump[0].transform.position;
						temp.y = 10000.0f;
						dump[0].transform.position = temp;
						UnityEngine.Object.Destroy(dump[0]);
				}
				
		}
		// Nothing below runs until Begin has set canBeginTracking, or once the end is reached.
		if (this.canBeginTracking && !GUISettingss.isEndReached)
		{
			// hasStarted is set here and cleared when the new bike is instanced, so each crash
			// starts one respawn.
			if (GUISettingss.isPilotCrashed && myID == 1 || GUISettingss.isPilot2Crashed && myID == 2)
			{
				
				if (!hasStarted)
				{
					hasStarted = true;
					runningCoroutine = StartCoroutine(Respawn());
				}
			}
			
			// Delete previously spawned ghost ryder so we end up with just one.
			if (this.isGhost && this.oldRyder != null && this.myRider != null && this.oldRyder.GetInstanceID() != this.myRider.GetInstanceID())
			{
				UnityEngine.Object.Destroy(this.oldRyder);
			}
			
			// Save previously spawned ghost ryder: used for detection above.
			if (this.isGhost && this.oldRyder == null)
			{
				this.oldRyder = this.myRider;
			}
			
			// In game mode 1, tempGO is the kinematic bike placed by InstanceBike. Each frame it
			// moves deltaTime × speed of its offset to the rider's "Hips", closing the gap
			// gradually: with speed 0.1 at 60 fps, each frame covers about 1/600 of it.
			if (GUISettingss.gameMode == 1 && this.tempGO != null && myRider != null)
			{
				Transform cadera = this.myRider.transform.Find("Hips");
				if (cadera == null)
				{
					return;
				}
				
				// Before play starts, the spawned object is destroyed instead of moved.
				if(!GUISettingss.isPlayStarted)
				{
					UnityEngine.Object.Destroy(this.tempGO);
					return;
				}
				this.dir = cadera.position - this.tempGO.transform.position;
				this.tempGO.transform.position = this.tempGO.transform.position + UnityEngine.Time.deltaTime * this.speed * this.dir;
				if(myID==1)
				{
						vel1 = this.speed * this.dir;
				}
				if(myID==2)
				{
						vel2 = this.speed * this.dir;
				}
				
				// Within 190 units the glide ends. Destroy takes effect at frame end, so myBike's
				// parent Moto2 can still be reached for SetMove(true).
				if (UnityEngine.Vector3.Distance(this.tempGO.transform.position, cadera.position) < 190f)
				{
					UnityEngine.Object.Destroy(this.tempGO);
					((Moto2)this.myBike.transform.parent.GetComponent(typeof(Moto2))).SetMove(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Waits timeBeforeRestart, then spawns only if hasStarted is still set.
	/// </summary>
	public virtual IEnumerator Respawn()
	{
		yield return new WaitForSeconds(this.timeBeforeRestart);
		if (this.hasStarted)
		{
			StartCoroutine(InstanceBike());
		}
	}
	
	/// <summary>
	/// Clears the crash flag and hasStarted first, so a later crash can start a new respawn. It
	/// then removes the old rider's root and the static bike by name before spawning at the
	/// player's checkpoint.
	/// </summary>
	public virtual IEnumerator InstanceBike()
	{
		
		if (myID == 1)
		{
			
			GUISettingss.isPilotCrashed = false;
			this.hasStarted = false;
			// A rider still on its bike (a restart without a crash) goes with the bike.
			if (GameObject.Find(this.riderName)) UnityEngine.Object.Destroy(GameObject.Find(this.riderName).transform.root.gameObject);
			UnityEngine.Object.Destroy(GameObject.Find(this.staticName));
			{
				pilotIndex = GUISettingss.pilot[0] + GUISettingss.bike[0] * 4;
				
				// Instantiate the real betting bike
				this.tempGO = UnityEngine.Object.Instantiate(this.bikes[GUISettingss.bike[0]], GUISettingss.checkpoint, GUISettingss.checkpointR);
				
				// In game mode 1 the bike is kinematic and placed at a fixed point, and Update
				// glides it toward the rider.
				if (GUISettingss.gameMode == 1)
				{
					this.tempGO.GetComponent<Rigidbody>().isKinematic = true;
					this.tempGO.transform.position = new Vector3(-16.0f, 6.0f, 0.0f);
				}
				{
					
					this.myBike = this.tempGO.transform.Find("TRIAL").gameObject;
					
					// SendMessage reaches StyleControlBike.ChangeStyle on "TRIAL" with player 1's
					// chosen style.
					this.myBike.SendMessage("ChangeStyle", GUISettingss.bikeStyle[0]);
					
				}
				// Except in game mode 3, 0.1 s passes before player 1's bike tree is moved to
				// layer 14.
				if (GUISettingss.gameMode != 3)
					yield return new WaitForSeconds(0.1f);
				// Set the bike and the ryder right layer
				{
					this.myBike = this.tempGO.transform.Find("TRIAL").gameObject;
					this.SetLayerRecursively(this.myBike, 14);
					
				}
				((Moto2)this.myBike.transform.parent.GetComponent(typeof(Moto2))).playerNumber = 1;
				// playerNumber on the bike's Moto2 is what ParticleControl reads to choose a
				// player's static slots.
				this.isStaticReleased = true;
				StopCoroutine(InstanceBike());
			}
		}
		if (myID == 2)
		{
			
			GUISettingss.isPilot2Crashed = false;
			this.hasStarted = false;
			// A rider still on its bike (a restart without a crash) goes with the bike.
			if (GameObject.Find(this.riderName)) UnityEngine.Object.Destroy(GameObject.Find(this.riderName).transform.root.gameObject);
			UnityEngine.Object.Destroy(GameObject.Find(this.staticName));
			// Removes player 2's previous ghost bike before a new one is spawned.
			UnityEngine.Object.Destroy(GameObject.Find("Moto_TRS(Clone)2"));
			{
				pilotIndex = GUISettingss.pilot[1] + GUISettingss.bike[1] * 4;
				
				{
					
					// Player 2 spawns two bikes, a renamed ghost from ghostBikes and then the
					// playable bike, so tempGO ends up holding the playable one.
					this.tempGO = UnityEngine.Object.Instantiate(this.ghostBikes[GUISettingss.bike[1]], GUISettingss.checkpoint2, GUISettingss.checkpointR2);
					// Player 2's ghost: "Moto_TRS(Clone)2" with "RiderGH2", the names its Replicators map to "Moto2/Rider2".
					this.tempGO.name += "2";
					this.tempGO.transform.Find("RiderGH").name = "RiderGH2";
				}
				// Instantiate the real betting bike
				this.tempGO = UnityEngine.Object.Instantiate(this.bikes[GUISettingss.bike[1]], GUISettingss.checkpoint2, GUISettingss.checkpointR2);
				
				// Game mode 1 treats player 2 like player 1, at the same point shifted to z 30.
				if (GUISettingss.gameMode == 1)
				{
					this.tempGO.GetComponent<Rigidbody>().isKinematic = true;
					if (GUISettingss.gameMode == 1)
						this.tempGO.transform.position = new Vector3(-16.0f, 6.0f, 30.0f);
				}
				// Player 2's bike is "Moto2" (its parts keep their names); its rider becomes "Rider2" once its parts have
				// started (they find it as "Rider" under the bike).
				this.tempGO.name = "Moto2";
				{
					
					this.myBike = this.tempGO.transform.Find("TRIAL").gameObject;
					
					this.myBike.SendMessage("ChangeStyle", GUISettingss.bikeStyle[1]);
					
				}
				// After 0.1 s the bike tree goes to layer 15, and its child "Rider" takes
				// riderName, which Begin set to "Rider2" or "RiderGH2".
				yield return new WaitForSeconds(0.1f);
				// Set the bike and the ryder right layer
				{
					this.myBike = this.tempGO.transform.Find("TRIAL").gameObject;
					this.SetLayerRecursively(this.myBike, 15);
					this.tempGO.transform.Find("Rider").name = this.riderName;
					
				}
				
				((Moto2)this.myBike.transform.parent.GetComponent(typeof(Moto2))).playerNumber = 2;
				this.isStaticReleased = true;
				StopCoroutine(InstanceBike());
			}
		}
	}
	
	/// <summary>
	/// Clears this player's crash flag without spawning anything.
	/// </summary>
	public virtual void Reinforce()
	{
		if (myID == 1)
		{
			GUISettingss.isPilotCrashed = false;
			
		}
		else
		{
			GUISettingss.isPilot2Crashed = false;
		}
	}
	
	/// <summary>
	/// Adds suffixes to the names, e.g. "Moto_Static(Clone)2" and "Rider2" or "RiderGH2" for player
	/// 2, or "RiderGH" for a player 1 ghost. It then spawns the first bike and turns on Update's
	/// tracking.
	/// </summary>
	public virtual void Begin()
	{
		this.dump = new List<GameObject>();
		pilotIndex = GUISettingss.pilot[0] + GUISettingss.bike[0] * 4;
		if (myID == 2)
		{
			staticName += "2";
			riderName += isGhost ? "GH2" : "2";
			staticGhostName += "2";
			pilotIndex = GUISettingss.pilot[1] + GUISettingss.bike[1] * 4;
		}
		else
		{
			if (isGhost)
			{
				riderName += "GH";
			}
		}
		StartCoroutine(InstanceBike());
		this.canBeginTracking = true;
		
	}
	
	/// <summary>
	/// Goes depth-first through every descendant, setting the same layer on each.
	/// </summary>
	public virtual void SetLayerRecursively(GameObject obj, int newLayer)
	{
		obj.layer = newLayer;
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}
	
	/// <summary>
	/// Appends val to every name in the tree, e.g. "Wheel" with "2" becomes "Wheel2".
	/// </summary>
	public virtual void AddNameRecursively(GameObject obj, string val)
	{
		obj.name = obj.name + val;
		
		foreach (Transform child in obj.transform)
		{
			AddNameRecursively(child.gameObject, val);
		}
	}
	
	/// <summary>
	/// Searches each frame, for up to 100 frames, for the rider under player 2's ghost bike, then
	/// passes the option by SendMessage; if time runs out, nothing is sent.
	/// </summary>
	public virtual IEnumerator ChangeRiderStyle(int riderOption)
	{
		
		int count = 0;
		GameObject rider = null;
		while (rider == null)
		{
			yield return null;
			
			rider = GameObject.Find("Moto_TRS(Clone)2/RiderGH");
			count++;
			if (count > 100)
			{
				yield break;
			}
		}
		rider.SendMessage("ChangeStyle", riderOption);
	}
	
	/// <summary>
	/// Same frame-by-frame search as ChangeRiderStyle, sending "ChangeHelmet" to the ghost rider.
	/// </summary>
	public virtual IEnumerator ChangeHelmet(int riderOption)
	{
		
		int count = 0;
		GameObject helmet = null;
		while (helmet == null)
		{
			yield return null;
			
			helmet = GameObject.Find("Moto_TRS(Clone)2/RiderGH");
			count++;
			if (count > 100)
			{
				yield break;
			}
		}
		helmet.SendMessage("ChangeHelmet", riderOption);
	}
	
	/// <summary>
	/// Same search again, sending "ChangeHelmetStyle" to the ghost rider.
	/// </summary>
	public virtual IEnumerator ChangeHelmetStyle(int riderOption)
	{
		
		int count = 0;
		GameObject helmet = null;
		while (helmet == null)
		{
			yield return null;
			
			helmet = GameObject.Find("Moto_TRS(Clone)2/RiderGH");
			count++;
			if (count > 100)
			{
				yield break;
			}
		}
		helmet.SendMessage("ChangeHelmetStyle", riderOption);
	}
	
	/// <summary>
	/// Searches for the ghost bike's "TRIAL" part and sends it the bike style.
	/// </summary>
	public virtual IEnumerator ChangeBikeStyle(int bikeOption)
	{
		
		int count = 0;
		GameObject sbike = null;
		while (sbike == null)
		{
			yield return null;
			sbike = GameObject.Find("Moto_TRS(Clone)2/TRIAL");
			count++;
			if (count > 100)
			{
				yield break;
			}
			
		}
		sbike.SendMessage("ChangeStyle", bikeOption);
	}
	
	/// <summary>
	/// Copies world position and rotation from source onto target, then recurses into children
	/// matched by name. Children missing on target are skipped along with their subtrees.
	/// </summary>
	public void ReplicateHierarchy(Transform source, Transform target)
	{
	     target.position = source.position;
	     target.rotation = source.rotation;
	     foreach (Transform child in source)
	     {
	         var lChild = target.Find(child.name);
	         if (lChild != null)
	             this.ReplicateHierarchy(child, lChild);
	     }
	}
}
/// <summary>
/// On start, an object whose parent name lacks "Static" takes player 1's style. If no ChangeStyle
/// has succeeded 0.05 s later, the whole GameObject is destroyed.
/// </summary>
[Serializable]
public class StyleControlBike : MonoBehaviour
{
	public Material[] styles;
	bool hasChanged;
	
	public virtual IEnumerator Start()
	{
		if (!(this.transform.parent).name.Contains("Static"))
		{
			this.ChangeStyle(GUISettingss.bikeStyle[0]);
		}
		
		yield return new WaitForSeconds(0.05f);
		if(!hasChanged)
				UnityEngine.Object.Destroy(this.gameObject);
	}
	
	public virtual void ChangeStyle(int newStyle)
	{
		
		// Without materials, only this component is removed and hasChanged stays false.
		if (this.styles == null || this.styles.Length == 0)
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		Component[] mainParts;
		mainParts = this.gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer part in mainParts)
		{
			// Renderers whose object names contain Dirt, Smoke, Glass or LightBeam keep their
			// materials, and every other renderer under this object gets styles[newStyle].
			// newStyle must index into styles.
			if (!part.gameObject.name.Contains("Dirt") && !part.gameObject.name.Contains("Smoke") && !part.gameObject.name.Contains("Glass")&& !part.gameObject.name.Contains("LightBeam"))
			{
				part.material = this.styles[newStyle];
			}
		}
		hasChanged=true;
	}
}
/// <summary>
/// Pushes a rider's elbow with torque from the player's balance input. In the game scene it also
/// registers with Recorder and adds HandControl to the matching hand.
/// </summary>
[Serializable]
public class ElbowControl : MonoBehaviour
{
	public float elbowTorque;
	float rightLeft;
	Rigidbody myRigidbody;
	bool isInGame;
	Transform myTransform;
	HandControl tempControl;
	PilotHead pilotHead;
	RiderAnimControl raiderAnim;
	bool isLeft;
	CharacterJoint myJoint;
	float lowTwist;
	float highTwist;
	
	public virtual void Start()
	{
		this.myRigidbody = this.GetComponent<Rigidbody>();
		this.myTransform = this.transform;
		this.isInGame = Application.loadedLevelName.Equals("Game");
		Transform temp = this.transform;
		// The side comes from the name, "IZQ" or "Left", and decides which hand child gets
		// HandControl.
		this.isLeft = (this.gameObject).name.Contains("IZQ") || (this.gameObject).name.Contains("Left");
		// Climbs to the "HOMBROS" or "Chest" ancestor, where the head's PilotHead is found.
		while ((temp.gameObject).name != "HOMBROS" && (temp.gameObject).name != "Chest")
		{
			temp = temp.parent;
		}
		if (temp != null)
		{
			// FixedUpdate reads pilotHead: under "HOMBROS" the head is found by its PilotHead.
			if ((temp.gameObject).name == "Chest")
			{
				this.pilotHead = (PilotHead)((temp.Find("Neck/Head")).gameObject).GetComponent(typeof(PilotHead));
			}
			else
			{
				this.pilotHead = (PilotHead)temp.GetComponentInChildren(typeof(PilotHead));
			}
			// The root's "Rider" holds RiderAnimControl, whose playerNumber picks balance1 or
			// balance2.
			this.raiderAnim = (RiderAnimControl)((this.transform.root.Find("Rider")).GetComponent(typeof(RiderAnimControl)));
		}
		temp = null;
		if (this.isInGame)
		{
			Recorder.Instance.RegisterRecordedObject(this.myTransform, (this.GetType()).ToString(), true, true);
			if (isLeft)
			{
				this.tempControl = (HandControl)((this.transform.Find("Left Hand")).gameObject.AddComponent(typeof(HandControl)));
				this.tempControl.InitScript();
			}
			else
			{
				this.tempControl = (HandControl)((this.transform.Find("Right Hand")).gameObject.AddComponent(typeof(HandControl)));
				this.tempControl.InitScript();
			}
		}
		this.myJoint = (CharacterJoint)this.gameObject.GetComponent(typeof(CharacterJoint));
		lowTwist = myJoint.lowTwistLimit.limit;
		highTwist = myJoint.highTwistLimit.limit;
	}
	
	public virtual void FixedUpdate()
	{
		// Skips while kinematic or paralysed, after this player's crash, at the end, before play,
		// during replay, and while paused.
		if (this.myRigidbody.isKinematic || this.pilotHead.isParalized)
		{
			return;
		}
		if ((this.raiderAnim.playerNumber == 1 && GUISettingss.isPilotCrashed) || (this.raiderAnim.playerNumber == 2 && GUISettingss.isPilot2Crashed))
		{
			return;
		}
		if (GUISettingss.isEndReached || !GUISettingss.canPlay || GUISettingss.isOnReplay)
		{
			return;
		}
		if (!GUINavegation.paused)
		{
			if (this.raiderAnim.playerNumber == 1)
			{
				this.rightLeft = Moto2.balance1;
			}
			if (this.raiderAnim.playerNumber == 2)
			{
				this.rightLeft = Moto2.balance2;
			}
			// Ryder's elbow movement calculation
			this.rightLeft = Mathf.Clamp(this.rightLeft, -1f, 1f);
			// Torque is the balance clamped to ±1 times -elbowTorque about world z: balance 0.8
			// with elbowTorque 10 gives -8.
			this.myRigidbody.AddTorque(Vector3.forward * this.rightLeft * -this.elbowTorque);
			// Pull back reflex
			if (this.rightLeft > 0.5f)
			{
				// Past 0.5 balance, an extra torque of 1000 × elbowTorque is added in the same
				// direction: 10000 for elbowTorque 10, far above the base push.
				this.myRigidbody.AddTorque(Vector3.forward * -this.elbowTorque * 1000f);
			}
		}
		
	}
}
/// <summary>
/// Registers its transform with Recorder when the game scene is loaded.
/// </summary>
[Serializable]
public class GenericPartControl : MonoBehaviour
{
	public virtual void Start()
	{
		if (Application.loadedLevelName.Equals("Game"))
		{
			Recorder.Instance.RegisterRecordedObject(this.transform, (this.GetType()).ToString(), true, true);
		}
	}
}
/// <summary>
/// In the game scene it rises with growing speed after one real second and is destroyed past y
/// 10000. Elsewhere it destroys itself and clears isGhostByke when something blocks it from above,
/// or when lineEnded is false.
/// </summary>
[Serializable]
public class GhostControl : MonoBehaviour
{
	float startTime;
	float raisemult;
	
	public virtual void Start()
	{
		this.startTime = Time.realtimeSinceStartup;
		raisemult = 1f;
	}
	
	public virtual void Update()
	{
		if (Application.loadedLevelName == "Game")
		{
			if (Time.realtimeSinceStartup > this.startTime + 1f)
			{
				// raisemult grows by one each frame, so at 60 fps frame n moves n/60 units. After
				// n frames the total is about n²/120, so from y 0 it passes 10000 after roughly
				// 1100 frames.
				this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + Time.deltaTime * raisemult, this.transform.position.z);
				raisemult++;
				if (this.transform.position.y > 10000f)
				{
					UnityEngine.Object.Destroy(this.gameObject);
				}
			}
		}
		else
		{
			RaycastHit hit = new RaycastHit();
			// An upward ray hitting a child of "ColliderContainer" removes the ghost.
			if ((Physics.Raycast(this.transform.position, Vector3.up, out hit) && hit.transform.parent) && ((hit.transform.parent).name == "ColliderContainer"))
			{
				GUISettingss.isGhostByke = false;
				UnityEngine.Object.Destroy(this.gameObject);
			}
			if (!GUISettingss.lineEnded)
			{
				GUISettingss.isGhostByke = false;
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
	}
}
[Serializable]
public class HandControl : MonoBehaviour
{
	public string[] handParts;
	Component[] theTransforms;
	Transform tmpTransform;
	int i = 0;
	bool hasReset;
	String[] segments;
	
	public virtual void InitScript()
	{

	}
}
