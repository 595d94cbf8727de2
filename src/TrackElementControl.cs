/*
 * Drives one placeable track piece in an editor scene and in the level named "Game". In the
 * editor, a piece follows the mouse or a pad cursor. It is clamped to the play area, snapped onto
 * nearby track points and tilted to their slope, or rounded to rotation and grid steps. It can be
 * parented to a neighbour, and it is deleted when released low on screen. Selection lives in the
 * shared EditHelper.selectedObjects list, and the static moving/movex/movey fields let one grabbed
 * piece drag every other selected piece. A connecting piece stores its far end's position in the
 * game object's name as '*'-separated fields, which Start parses back after a two-second wait.
 * Once play starts, the editing helpers are destroyed and a dynamic piece's rigidbody is handed to
 * physics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TrackElementControl : MonoBehaviour
{

	/// <summary>
	/// While true, Update makes the piece follow the pointer for as long as the button is held,
	/// then releases it once and clears this flag.
	/// </summary>
	public bool isCreated = true;
	public float distancefromFinish;
	/// <summary>
	/// Flipped by ChangeBehavior. When true, Update makes the obstacle's rigidbody non-kinematic
	/// with gravity, and Start registers the obstacle with the Recorder in the game level.
	/// </summary>
	public bool isDynamic = true;
	/// <summary>
	/// Awake calls ChangeBehavior once for such pieces, so they start with isDynamic false. Resize
	/// also leaves their mass alone.
	/// </summary>
	public bool isForeverStatic;
	/// <summary>
	/// When true, the anchor columns are skipped nearly everywhere and innerBase is never read, so
	/// those children may be absent.
	/// </summary>
	public bool isForeverDynamic;
	/// <summary>
	/// Added to GUISettingss.currentTotalWeight once per piece in Awake.
	/// </summary>
	public int obstacleWeight = 1;
	public bool canRotatePiece = true;
	/// <summary>
	/// Marks a two-ended piece. The root instance owns a child "Ex-Bridge_Out" (childGO), and that
	/// child instance points back to it through parentGO.
	/// </summary>
	public bool isConnecting;
	public bool needsReadjust;
	public bool hasBehaviors;
	/// <summary>
	/// ChangeObstacleBehavior cycles this through 1, -1, 0, and Start reads it back from the name's
	/// second '*' field for "Mill" pieces.
	/// </summary>
	public int behaviorMode;
	/// <summary>
	/// Limits tilt to about 45° either side: MoveObject clamps z to 45 or 315.
	/// </summary>
	public bool only45;
	/// <summary>
	/// Lower and upper bounds, in world units, on the distance between the two ends of a connecting
	/// piece.
	/// </summary>
	public float circleDistanceMin;
	public float circleDistanceMax;
	/// <summary>
	/// Indexes 0 and 1 are read: each casts along its own right axis for the current end-to-end
	/// distance.
	/// </summary>
	public Transform[] casters;
	/// <summary>
	/// MoveObject writes its isDown flag from the caster hits. That flag is saved as the last name
	/// field, and Start uses ForceBuild to rebuild after loading.
	/// </summary>
	public BridgeBuilder builder;

	private GameObject parentGO;
	private GameObject childGO;
	private Vector3 screenSpace;
	private Vector3 pointVect;
	private Vector3 offsetVect;
	private Vector3 prevPos;

	public bool isSelected = true;

	/// <summary>
	/// The "CubeSelect" highlight: alpha 0.7 while selected, 0 otherwise. It is destroyed and
	/// nulled when play starts in the game level.
	/// </summary>
	public Transform innerCube;
	private Transform innerAnchor;
	/// <summary>
	/// Left pointing at the last ColumnN child found in Awake. AddRotation and MoveObject keep it
	/// at anchorRotations.
	/// </summary>
	private Transform innerBase;

	/// <summary>
	/// The committed rest pose. Update snaps the piece back to it every edit frame unless the piece
	/// is moving, parented or connecting.
	/// </summary>
	private Vector3 origPos;
	private Quaternion origRot;

	private bool isMoving;
	private bool canRotate;

	private Quaternion anchorRotations;
	private GameObject iterGameOb;
	private bool isInList;
	private bool isOnAir;
	private Collider[] nearColliders;
	private Transform nearestTransform;
	private Collider closeCollider;
	private bool firstChosen;

	/// <summary>
	/// Obstacle mass as authored, read in Awake before any ×8 scaling.
	/// </summary>
	private float myWeight;
	private Transform myObstacle;
	private Vector3 obstacleOrigPos;
	private Quaternion obstacleOrigRot;

	private Transform myTransform;

	private bool isInGame;
	/// <summary>
	/// For a connecting root, stays true until the first ReleaseObject appends the far end's
	/// position to the name.
	/// </summary>
	private bool isFirstRelease = true;

	private string parentOrigName;

	/// <summary>
	/// Offset from the other end to this end. A nonzero length also enables the caster checks in
	/// MoveObject.
	/// </summary>
	private Vector3 vectDist;

	/// <summary>
	/// Length of one span, 52 units. A connecting piece's end-to-end distance is snapped to 26.6
	/// plus a whole number of these.
	/// </summary>
	private float step = 6.5f * 8f;
	private float steps;
	/// <summary>
	/// Single-bit layer masks: 0x400 selects layer 10 for the caster raycasts, and 0x100 selects
	/// layer 8 for the neighbour search.
	/// </summary>
	private int layerMask = 0x400;
	private int neighbourLayerMask = 0x100;
	private string[] nameParts;

	/// <summary>
	/// Set when a pad button grabs this piece in LateUpdate, and cleared when button A is let go.
	/// </summary>
	bool isGrabbing = false;
	/// <summary>
	/// True only on the instance the user clicked to start a group drag. That instance publishes
	/// movex/movey, and the other selected pieces follow.
	/// </summary>
	bool mover = false;
	/// <summary>
	/// Shared by all instances. movex/movey hold the grabbed piece's integer offset from where the
	/// drag began.
	/// </summary>
	public static bool moving;
	public static int movex;
	public static int movey;
	/// <summary>
	/// Integer x/y of this piece when the group drag began. MoveObject adds the shared offset to
	/// it.
	/// </summary>
	int anchx;
	int anchy;

	public virtual void Awake()
	{
		int column;
		// Editing input is ignored in the "Game" level, and Update pins pieces there in single
		// player.
		this.isInGame = Application.loadedLevelName.Equals("Game");
		this.myTransform = base.transform;
		this.canRotate = true;
		this.innerCube = this.myTransform.Find("CubeSelect");
		this.innerAnchor = this.myTransform.Find("Anchor");
		this.myObstacle = this.myTransform.Find("Obstacle");
		Material material = ((TerrainControl)GameObject.Find("Terrains").GetComponent(typeof(TerrainControl))).GetMaterial();
		// Ordinary pieces (names without Rock, Bus, Car, Bridge, Checkpoint or Treadmill) take the
		// terrain material on the obstacle and on every column.
		if ((this.gameObject.name.IndexOf("Rock") != -1 ? false : this.gameObject.name.IndexOf("Bus") == -1) && this.gameObject.name.IndexOf("Car") == -1 && !this.gameObject.name.Contains("Bridge") && !this.gameObject.name.Contains("Checkpoint") && this.gameObject.name.IndexOf("Treadmill") == -1)
		{
			this.myObstacle.GetComponent<Renderer>().sharedMaterial = material;
            if (!isForeverDynamic)
			{
				// Children are expected to be named Column1..ColumnN, and each has a child called
				// "Column".
				for (column = 1; column <= this.innerAnchor.childCount; column++)
				{
					this.innerBase = this.innerAnchor.Find(string.Concat("Column", column.ToString()));
					this.innerBase.GetComponent<Renderer>().sharedMaterial = material;
					this.innerBase.Find("Column").GetComponent<Renderer>().sharedMaterial = material;
				}
			}
		}
		else if (this.gameObject.name.Contains("Bridge"))
		{
			this.myObstacle.GetComponent<Renderer>().sharedMaterial = material;
			for (column = 1; column <= this.innerAnchor.childCount; column++)
			{
				this.innerAnchor.Find(string.Concat("Column", column.ToString())).GetComponent<Renderer>().sharedMaterial = material;
				this.myTransform.Find("Base").GetComponent<Renderer>().sharedMaterial = material;
			}
		}
		else if (!isForeverDynamic)
		{
			for (column = 1; column <= this.innerAnchor.childCount; column++)
			{
				this.innerBase = this.innerAnchor.Find(string.Concat("Column", column.ToString()));
				this.innerBase.GetComponent<Renderer>().sharedMaterial = material;
				this.innerBase.Find("Column").GetComponent<Renderer>().sharedMaterial = material;
			}
		}
		if (this.myObstacle.Find("SubObstacle") != null)
		{
			this.myObstacle.Find("SubObstacle").GetComponent<Renderer>().sharedMaterial = material;
		}
		if (!isForeverDynamic)
		{
			if (this.innerAnchor.GetComponent<Renderer>() != null)
			{
				this.innerAnchor.GetComponent<Renderer>().sharedMaterial = material;
				this.innerAnchor.GetComponent<Renderer>().enabled = false;
				this.anchorRotations.eulerAngles = new Vector3(0f, 90f, 0f);
			}
			else
			{
				this.anchorRotations.eulerAngles = new Vector3(0f, 90f, 0f);
			}
		}
		if (this.gameObject.name.Contains("Trailer"))
		{
			this.isForeverStatic = false;
		}
		// isDynamic defaults to true, so this single toggle leaves a forever-static piece static,
		// with visible 200-tall columns.
		if (this.isForeverStatic)
		{
			this.ChangeBehavior();
		}
		if (this.myObstacle.GetComponent<Rigidbody>())
		{
			this.myWeight = this.myObstacle.GetComponent<Rigidbody>().mass;
			// A piece authored at scale above 90 starts with eight times its mass, matching what
			// Resize sets for scale 100.
			this.myObstacle.GetComponent<Rigidbody>().mass = (!(this.myTransform.localScale.x > 90f) ? this.myWeight : this.myWeight * 8f);
		}
		GUISettingss.currentTotalWeight = GUISettingss.currentTotalWeight + this.obstacleWeight;
		if (this.isConnecting)
		{
			// Root end: push the out end circleDistanceMin along x so that the two ends start at
			// the minimum spacing.
			if (this.myTransform.parent == null)
			{
				this.childGO = this.myTransform.Find("Ex-Bridge_Out").gameObject;
				Vector3 outEndPos = this.childGO.transform.position;
				outEndPos.x = this.myTransform.position.x + this.circleDistanceMin;
				this.childGO.transform.position = outEndPos;
			}
			else
			{
				// Out end: it arrives already parented under the root, so it starts deselected,
				// with its first release already spent and its highlight hidden.
				this.parentGO = this.myTransform.parent.gameObject;
				this.isSelected = false;
				this.isFirstRelease = false;
				if (this.innerCube)
				{
					Color color = this.innerCube.GetComponent<Renderer>().material.color;
					color.a = 0f;
					this.innerCube.GetComponent<Renderer>().material.color = color;
				}
			}
			for (column = 1; column <= this.innerAnchor.childCount; column++)
			{
				this.innerAnchor.Find(string.Concat("Column", column.ToString())).parent = this.myTransform;
			}
		}
	}

	public virtual IEnumerator Start()
	{
		this.origRot = this.myTransform.rotation;
		this.origPos = this.myTransform.position;
		this.obstacleOrigPos = this.myObstacle.localPosition;
		// A small random z offset in ±0.01 is baked into the obstacle's rest position each start.
		this.obstacleOrigPos.z = this.obstacleOrigPos.z + UnityEngine.Random.Range(-0.01f, 0.01f);
		this.obstacleOrigRot = this.myObstacle.localRotation;
		// A zero delta reapplies origRot and squares innerBase to anchorRotations without turning
		// the piece.
		this.AddRotation(0f);
		// Connecting pieces are recorded only from the root end (childGO set), so a bridge
		// registers once.
		if ((this.isInGame && this.isDynamic && (this.isConnecting && this.childGO != null || !this.isConnecting)))
		{
			Recorder.Instance.RegisterRecordedObject(this.myObstacle, base.GetType().ToString(), false, false);
		}
		// The name-based restore below runs only after this two-second pause.
		yield return new WaitForSeconds(2f);

		// A saved connecting root is named "Name*x*y*z*d", where x/y/z is the far end and d is "1"
		// when builder.isDown. A saved mill is named "Mill*mode".
		string[] nameFields = base.gameObject.name.Split('*');
		if ( this.isConnecting && this.isFirstRelease && nameFields.Length > 1)
		{
			Vector3 farEnd = new Vector3(float.Parse(nameFields[1]), float.Parse(nameFields[2]), float.Parse(nameFields[3]));
			this.vectDist = this.myTransform.position - farEnd;
			this.builder.isDown = (nameFields[4] == "1" ? true : false);
			// ReleaseObject runs first while isFirstRelease is still true, then the far end is
			// moved to the saved point and detached before the bridge is rebuilt.
			this.ReleaseObject();
			this.childGO.transform.position = farEnd;
			this.childGO.transform.parent = null;
			this.builder.ForceBuild();
		}
		else if (nameFields.Length > 1 && base.gameObject.name.StartsWith("Mill"))
		{
			this.behaviorMode = int.Parse(nameFields[1]);
			if (this.behaviorMode != 0)
			{
				((MillController)base.gameObject.GetComponentInChildren(typeof(MillController))).SetMode(this.behaviorMode);
			}
		}
		yield break;
	}

	public virtual void Update()
	{
		// This runs every frame. In edit mode the end of Update sets the body kinematic again, so
		// physics only takes over once play has started.
		if (this.myObstacle.GetComponent<Rigidbody>() != null && this.myObstacle.GetComponent<Rigidbody>().isKinematic && this.isDynamic)
		{
			this.myObstacle.GetComponent<Rigidbody>().isKinematic = false;
			this.myObstacle.GetComponent<Rigidbody>().useGravity = true;
		}
		if (GUISettingss.isOnReplay)
		{
			return;
		}
		if (GUISettingss.isPlayStarted)
		{
			// One-time teardown in the game level: the highlight, the anchor for dynamic pieces,
			// and this object's collider are destroyed. Nulling innerCube stops this block from
			// repeating.
			if (this.innerCube && this.isInGame)
			{
				UnityEngine.Object.Destroy(this.innerCube.gameObject);
				if (this.isDynamic && !this.isForeverDynamic)
				{
					UnityEngine.Object.Destroy(this.innerAnchor.gameObject);
				}
				UnityEngine.Object.Destroy(base.GetComponent(typeof(Collider)) as Collider);
				this.innerCube = null;
			}
			if (this.innerCube != null)
			{
				Color color = this.innerCube.GetComponent<Renderer>().material.color;
				color.a = 0f;
				this.innerCube.GetComponent<Renderer>().material.color = color;
			}
			return;
		}
		else
		{
			// Edit mode snaps a non-connecting piece back to its rest pose. This happens every
			// frame when it is neither moving nor parented, and always in single-player game
			// level.
			if ((!this.isMoving && this.myTransform.parent == null || this.isInGame && !GUISettingss.multiplayer) && !this.isConnecting)
			{
				this.myTransform.rotation = this.origRot;
				this.myTransform.position = this.origPos;
				this.myObstacle.localPosition = this.obstacleOrigPos;
				this.myObstacle.localRotation = this.obstacleOrigRot;
			}
			else if (this.myTransform.parent != null && !this.isConnecting)
			{
				this.origPos = this.myTransform.position;
			}
			if (!this.isInGame && !GUISettingss.isPlayStarted)
			{
				// Group drag: the grabbed piece publishes its integer offset from its anchor.
				// Every other selected piece stores its own anchor on the first frame (passed) and
				// then moves to anchor plus offset.
				if (moving)
				{
					if (mover)
					{
						movex = (int)(transform.position.x - anchx);
						movey = (int)(transform.position.y - anchy);
					}
					else if (isSelected)
					{
						if (!passed)
						{
							anchx = (int)transform.position.x;
							anchy = (int)transform.position.y;
						} 
						MoveObject();
						passed = true;
					}
				}
				else
				{
					passed = false;
				}
				// A freshly spawned piece sticks to the pointer until the button goes up
				// (GUIMouse.click on ps3), then commits and leaves this mode.
				if (this.isCreated)
				{
					if (GUISettingss.ps3)
					{
						if (GUIMouse.click)
						{
							this.MoveObject();
						}
						else
						{
							this.ReleaseObject();
							this.isCreated = false;
						}
					}
					else if (Input.GetKey(KeyCode.Mouse0))
					{
						this.MoveObject();
					}
					else
					{
						this.ReleaseObject();
						this.isCreated = false;
					}
				}
				else
				{
					this.isInList = false;
					if (this.isSelected)
					{
						// Membership is matched by name, so any selected object sharing this
						// piece's name keeps it selected.
						foreach (GameObject selectedObject in EditHelper.selectedObjects)
						{
							if ((selectedObject == null ? false : selectedObject.name == this.gameObject.name))
							{
								this.isInList = true;
								break;
							}
						}
						if (!this.isInList)
						{
							this.isSelected = false;
							this.myTransform.parent = null;
							if (this.innerCube != null)
							{
								Color color = this.innerCube.GetComponent<Renderer>().material.color;
								color.a = 0f;
								this.innerCube.GetComponent<Renderer>().material.color = color;
							}
						}
					}
				}
			}
			// In edit mode the obstacle is left kinematic without gravity at the end of each
			// frame.
			if (this.myObstacle.GetComponent<Rigidbody>())
			{
				this.myObstacle.GetComponent<Rigidbody>().isKinematic = true;
				this.myObstacle.GetComponent<Rigidbody>().useGravity = false;
			}
			return;
		}
	}

	public virtual void AddRotation(float deltaAngle)
	{
		// Because && binds tighter than ||, a negative delta is refused only for an only45 piece
		// within 5° of 45°, while a positive delta is refused for any piece within 5° of 315°.
		if (only45 && (deltaAngle < 0f && (this.myTransform.rotation.eulerAngles.z < 180f && Mathf.Abs(this.myTransform.rotation.eulerAngles.z - 45f) < 5f) || (deltaAngle > 0f && this.myTransform.rotation.eulerAngles.z > 180f && Mathf.Abs(this.myTransform.rotation.eulerAngles.z - 315f) < 5f)))
		{
			return;
		}
		// canRotate is cleared when MoveObject aligns the piece to a track slope and set again
		// when it is placed in the air.
		if (this.canRotatePiece && this.canRotate)
		{
			
			Vector3 angend = this.origRot.eulerAngles;
			// The delta is subtracted: origRot z 30 with delta 15 gives 15.
			angend.z = origRot.eulerAngles.z - deltaAngle;
			this.origRot.eulerAngles = angend;
			this.myTransform.rotation = this.origRot;
			if (!this.isForeverDynamic)
			{
				this.innerBase.rotation = this.anchorRotations;
			}
		}
	}

	public virtual void Resize()
	{
		// Toggles between uniform scales 100 and 50. The column's local scale is changed inversely
		// so it keeps its world size, and the mass follows: base mass at 50, eight times base mass
		// at 100.
		if ((double)this.myTransform.localScale.x >= 90)
		{
			this.myTransform.localScale = Vector3.one * 50f;
			if (!this.isForeverDynamic)
			{
				this.innerBase.localScale = this.innerBase.localScale * 2f;
				if (this.needsReadjust)
				{
					Vector3 basePos = this.innerBase.localPosition;
					basePos.x = this.innerBase.localPosition.x + 1f;
					this.innerBase.localPosition = basePos;
				}
			}
			if (!this.isForeverStatic && this.myObstacle.GetComponent<Rigidbody>() != null)
			{
				this.myObstacle.GetComponent<Rigidbody>().mass = this.myWeight;
				return;
			}
		}
		else
		{
			this.myTransform.localScale = Vector3.one * 100f;
			if (!this.isForeverDynamic)
			{
				this.innerBase.localScale = this.innerBase.localScale * 0.5f;
				if (this.needsReadjust)
				{
					Vector3 basePos = this.innerBase.localPosition;
					basePos.x = this.innerBase.localPosition.x - 1f;
					this.innerBase.localPosition = basePos;
				}
			}
			if (!this.isForeverStatic && this.myObstacle.GetComponent<Rigidbody>() != null)
			{
				this.myObstacle.GetComponent<Rigidbody>().mass = this.myWeight * 8f;
			}
		}
	}

	public virtual void ChangeObstacleBehavior()
	{
		// Only mill pieces react. The mode goes 0→1→-1→0, and the name is rewritten to "Base*mode"
		// so that Start can restore it.
		if (this.gameObject.name.StartsWith("Mill"))
		{
			((MillController)base.gameObject.GetComponentInChildren(typeof(MillController))).ChangeMode();
			this.behaviorMode = this.behaviorMode + 1;
			if (this.behaviorMode > 1)
			{
				this.behaviorMode = -1;
			}
			if (base.gameObject.name.Contains("*"))
			{
				base.gameObject.name = string.Concat(base.gameObject.name.Split(new char[] { '*' })[0], "*", this.behaviorMode.ToString());
				return;
			}
			else
			{
				base.gameObject.name = string.Concat(base.gameObject.name, "*", this.behaviorMode.ToString());
			}
		}
	}

	public virtual void ChangeBehavior()
	{
		// Toggles the piece between dynamic and static. Static pieces show their anchor and
		// columns stretched to y 200, and dynamic ones hide them at y 0.1.
		if (this.innerAnchor)
		{
			this.isDynamic = !this.isDynamic;
			Transform column = null;
			if (this.innerAnchor.GetComponent<Renderer>() != null)
			{
				this.innerAnchor.GetComponent<Renderer>().enabled = !this.isDynamic;
			}
			for (int i = 1; i <= this.innerAnchor.childCount; i++)
			{
				column = this.innerAnchor.Find(string.Concat("Column", i.ToString()));
				column.GetComponent<Renderer>().enabled = !this.isDynamic;
				// Non-bridge columns scale their inner "Column" child and are re-squared to
				// anchorRotations. Bridge columns scale themselves.
				if (!this.gameObject.name.Contains("Bridge"))
				{
					column.Find("Column").GetComponent<Renderer>().enabled = !this.isDynamic;
					column.rotation = this.anchorRotations;
					if (!this.isDynamic)
					{
						Vector3 scale = column.Find("Column").localScale;
						scale.y = 200f;
						column.Find("Column").localScale = scale;
					}
					else
					{
						Vector3 scale = column.Find("Column").localScale;
						scale.y = 0.1f;
						column.Find("Column").localScale = scale;
					}
				}
				else if (!this.isDynamic)
				{
					Vector3 scale = column.localScale;
					scale.y = 200f;
					column.localScale = scale;
				}
				else
				{
					Vector3 scale = column.localScale;
					scale.y = 0.1f;
					column.localScale = scale;
				}
			}
		}
	}

	public virtual void LateUpdate()
	{
		Ray ray;
		RaycastHit hit;
		if (GUIMouse.show)
		{
			// In vr the pointer is used as world x/y, with the ray cast along +z from z -1000.
			if (GUISettingss.vr)
				ray = new Ray(new Vector3(GUIMouse.pos.x , GUIMouse.pos.y, -1000 ), Vector3.forward);
            else
				ray = Camera.main.ScreenPointToRay(GUIMouse.pos);
            if (Physics.Raycast(ray, out hit, 10000f) && hit.transform == this.transform)
			{
				// Brake or A on this piece selects it and starts a grab. B alone goes through
				// OnMouseDown without a grab, which toggles selection while B is held.
				if (Input.GetButtonDown("Brake") || InputManager.GetButtonDown("A", 1))
				{
					this.OnMouseDown();
					this.isGrabbing = true;
				}
				if (InputManager.GetButtonDown("B", 1))
				{
					this.OnMouseDown();
				}
			}
			if (isGrabbing && InputManager.GetButton("A", 1))
			{
				this.OnMouseDrag();
			}
			if (!InputManager.GetButton("A", 1) && isGrabbing)
			{
				this.OnMouseUp();
				isGrabbing = false;
			}
		}
	}

	public virtual void OnMouseDown()
	{
		if (this.isInGame)
		{
			return;
		}
		Vector2 pointer = Input.mousePosition;
		if (GUISettingss.ps3)
		{
			pointer = GUIMouse.pos;
		}
		// Returns early whenever isCameraReady is true.
		if (GUISettingss.isCameraReady)
		{
			return;
		}
		// First click selects the piece. The pointer's world offset from the piece is kept so that
		// dragging does not jump, and the existing selection is cleared unless Shift or B is held.
		if (!this.isSelected)
		{
            if (GUISettingss.vr)
			{
				this.offsetVect = new Vector3(pointer.x, pointer.y, 0f) - this.myTransform.position;
			}
			else
			{
				this.screenSpace = Camera.main.WorldToScreenPoint(this.myTransform.position);
				this.offsetVect = Camera.main.ScreenToWorldPoint(new Vector3(pointer.x, pointer.y, this.screenSpace.z)) - this.myTransform.position;
			}
			this.isSelected = true;
			Color color = this.innerCube.GetComponent<Renderer>().material.color;
			color.a = 0.7f;
			this.innerCube.GetComponent<Renderer>().material.color = color;
			if (!Input.GetKey(KeyCode.RightShift) && !Input.GetKey(KeyCode.LeftShift) && !InputManager.GetButton("B", 1))
			{
				EditHelper.selectedObjects.Clear();
			}
			EditHelper.selectedObjects.Add(base.gameObject);
			return;
		}
		else if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift) || InputManager.GetButton("B", 1))
		{
			if (EditHelper.selectedObjects.Contains(base.gameObject))
			{
				this.isSelected = false;
				Color color = this.innerCube.GetComponent<Renderer>().material.color;
				color.a = 0f;
				this.innerCube.GetComponent<Renderer>().material.color = color;
				EditHelper.selectedObjects.Remove(base.gameObject);
			}
		}
		else
		{
			// Plain click on a selected piece starts a group drag led by this instance. The shared
			// offsets are reset and the integer anchor is taken.
			if (GUISettingss.vr)
			{
				this.offsetVect = new Vector3(pointer.x, pointer.y, 0f) - this.myTransform.position;
			}
			else
			{
				this.screenSpace = Camera.main.WorldToScreenPoint(this.myTransform.position);
				this.offsetVect = Camera.main.ScreenToWorldPoint(new Vector3(pointer.x, pointer.y, this.screenSpace.z)) - this.myTransform.position;
			}

			mover = true;
			moving = true;
			movex = 0;
			movey = 0;
			anchx = (int)transform.position.x;
			anchy = (int)transform.position.y;
		}
	}

	public virtual void OnMouseDrag()
	{
		if (this.isInGame)
		{
			return;
		}
		if (GUISettingss.isCameraReady)
		{
			return;
		}
		this.MoveObject();
	}

	public virtual void OnMouseUp()
	{
		if (this.isInGame)
		{
			return;
		}
		if (GUISettingss.isCameraReady)
		{
			return;
		}
		this.ReleaseObject();

		// The shared moving flag is cleared here, which ends every follower's group drag as well.
		mover = false;
		moving = false;
	}

	public virtual void MoveObject()
	{
		Vector2 pointer = Input.mousePosition;
		if (GUISettingss.ps3)
		{
			pointer = GUIMouse.pos;
		}
		if (!this.isSelected)
		{
			return;
		}
		this.isMoving = true;
		float slope = 0f;
		// A follower in a group drag takes its target from its anchor plus the leader's offset
		// instead of from the pointer.
		if (moving && !mover)
		{
			pointVect = new Vector2(movex, movey) + new Vector2(anchx, anchy);
		}
		else if (GUISettingss.vr)
		{
			this.pointVect = new Vector3(pointer.x, pointer.y, 0f) - this.offsetVect;
		}
		else
		{
			this.screenSpace = Camera.main.WorldToScreenPoint(this.myTransform.position);
			this.pointVect = Camera.main.ScreenToWorldPoint(new Vector3(pointer.x, pointer.y, this.screenSpace.z)) - this.offsetVect;
		}
		// The target is clamped to |y| ≤ maxCubeHeight and |x| ≤ limCamPosX − 1, and pointVect is
		// clamped with it. With limCamPosX 100, x 120 becomes 99.
		this.pointVect.z = 0f;
		if ((this.pointVect.y <= GUISettingss.maxCubeHeight && this.pointVect.y >= 0f) || (this.pointVect.y >= 0f - GUISettingss.maxCubeHeight && this.pointVect.y < 0f))
		{
			Vector3 position = this.myTransform.position;
			position.y = this.pointVect.y;
			this.myTransform.position = position;
		}
		else if (this.pointVect.y > GUISettingss.maxCubeHeight && this.pointVect.y >= 0f)
		{
			Vector3 position = this.myTransform.position;
			position.y = GUISettingss.maxCubeHeight;
			this.myTransform.position = position;
			this.pointVect.y = GUISettingss.maxCubeHeight;
		}
		else if (this.pointVect.y < 0f - GUISettingss.maxCubeHeight && this.pointVect.y < 0f)
		{
			Vector3 position = this.myTransform.position;
			position.y = 0f - GUISettingss.maxCubeHeight;
			this.myTransform.position = position;
			this.pointVect.y = 0f - GUISettingss.maxCubeHeight;
		}
		if ((this.pointVect.x <= GUISettingss.limCamPosX - 1f && this.pointVect.x >= 0f) || (this.pointVect.x >= -GUISettingss.limCamPosX + 1f && this.pointVect.x < 0f))
		{
			Vector3 position = this.myTransform.position;
			position.x = this.pointVect.x;
			this.myTransform.position = position;
		}
		else if (this.pointVect.x > GUISettingss.limCamPosX - 1f && this.pointVect.x >= 0f)
		{
			Vector3 position = this.myTransform.position;
			position.x = GUISettingss.limCamPosX - 1f;
			this.myTransform.position = position;
			this.pointVect.x = GUISettingss.limCamPosX - 1f;
		}
		else if (this.pointVect.x < -GUISettingss.limCamPosX + 1f && this.pointVect.x < 0f)
		{
			Vector3 position = this.myTransform.position;
			position.x = -GUISettingss.limCamPosX + 1f;
			this.myTransform.position = position;
			this.pointVect.x = -GUISettingss.limCamPosX + 1f;
		}
		this.isOnAir = false;
		// Track snapping runs only when the pointer is above 90 pixels, or in vr.
		if (pointer.y > 90f || GUISettingss.vr)
		{
			int pointIndex = 1;
			// Scans interior points only, so that index ±1 stays valid, and takes the first point
			// within deltaObjectPos in x. If none is close, isOnAir stays false and neither branch
			// below runs.
			while (pointIndex < GUISettingss.currentTrackPoints.Length - 1)
			{
				if (Mathf.Abs(this.myTransform.position.x - GUISettingss.currentTrackPoints[pointIndex].x) <= GUISettingss.deltaObjectPos)
				{
					this.myTransform.position = GUISettingss.currentTrackPoints[pointIndex];
					// The pointer is above the track here, so the piece is put back at the pointer
					// with its rest rotation and treated as placed in the air.
					if (this.myTransform.position.y < this.pointVect.y)
					{
						Vector3 raised = this.myTransform.position;
						raised.y = this.pointVect.y;
						this.myTransform.position = raised;
						Vector3 shifted = this.myTransform.position;
						shifted.x = this.pointVect.x;
						this.myTransform.position = shifted;
						this.myTransform.rotation = this.origRot;
						this.isOnAir = true;
						break;
					}
					else
					{
						if (!this.isConnecting)
						{
							this.myTransform.parent = null;
							// Slope comes from the two neighbouring points, and the z angle works
							// out to atan(slope) in degrees: neighbours (0,0) and (10,10) give
							// 45°.
							slope = ((GUISettingss.currentTrackPoints[pointIndex + 1].y - GUISettingss.currentTrackPoints[pointIndex - 1].y) / (GUISettingss.currentTrackPoints[pointIndex + 1].x - GUISettingss.currentTrackPoints[pointIndex - 1].x));
							Vector3 euler = this.myTransform.eulerAngles;
							euler.z = -(57.29578f * Mathf.Atan(-slope));
							this.myTransform.eulerAngles = euler;
							this.canRotate = false;
						}
						if (this.isConnecting || this.isForeverDynamic)
						{
							break;
						}
						this.innerBase.rotation = this.anchorRotations;
						break;
					}
				}
				else
				{
					pointIndex++;
				}
			}
			if (this.isConnecting)
			{
				// Both casters hitting layer 10 blocks the move: the piece returns to its last
				// accepted spot and exits before the obstacle reset below. Only casters[0] hitting
				// sets isDown false, and no hit sets it true.
				if (this.vectDist.magnitude > 0f)
				{
					if (Physics.Raycast(this.casters[0].position, this.casters[0].right, this.vectDist.magnitude, this.layerMask))
					{
						if (Physics.Raycast(this.casters[1].position, this.casters[1].right, this.vectDist.magnitude, this.layerMask))
						{
							if (!this.isFirstRelease)
							{
								this.myTransform.position = this.prevPos;
							}
							return;
						}
						this.builder.isDown = false;
					}
					else
					{
						this.builder.isDown = true;
					}
				}
				Transform otherEnd = (this.childGO ? this.childGO.transform : this.parentGO.transform);
				this.vectDist = this.myTransform.position - otherEnd.position;
				// The end-to-end distance is clamped to [circleDistanceMin, circleDistanceMax]
				// before being snapped to spans.
				if (this.vectDist.magnitude < this.circleDistanceMin)
				{
					this.myTransform.position = otherEnd.position + this.vectDist.normalized * this.circleDistanceMin;
				}
				else if (this.vectDist.magnitude > this.circleDistanceMax)
				{
					this.myTransform.position = otherEnd.position + this.vectDist.normalized * this.circleDistanceMax;
				}
				this.vectDist = this.myTransform.position - otherEnd.position;
				// Distance snaps to 26.6 + n×52: at 79, steps is 1 and the leftover 0.4 rounds
				// down to 78.6. At 100, the leftover 21.4 rounds up to 130.6.
				this.steps = Mathf.Floor((this.vectDist.magnitude - 26.6f) / this.step);
				if (this.vectDist.magnitude - 26.6f - this.steps * this.step <= 0.5f)
				{
					this.myTransform.position = otherEnd.position + this.vectDist.normalized * this.steps * this.step + this.vectDist.normalized * 26.6f;
				}
				else
				{
					this.myTransform.position = otherEnd.position + this.vectDist.normalized * (this.steps + 1f) * this.step + this.vectDist.normalized * 26.6f;
				}
				this.prevPos = this.myTransform.position;
			}
			else if (this.isOnAir)
			{
				this.canRotate = true;
				if (this.only45)
				{
					// z between 46 and 180 becomes 45, and z between 180 and 314 becomes 315.
					if (this.myTransform.rotation.eulerAngles.z <= 180f && this.myTransform.rotation.eulerAngles.z > 46f)
					{
						Quaternion rotation = this.myTransform.rotation;
						Vector3 euler = rotation.eulerAngles;
						euler.z = 45f;
						rotation.eulerAngles = euler;
						this.myTransform.rotation = rotation;
						this.innerBase.rotation = this.anchorRotations;
					}
					else if (this.myTransform.rotation.eulerAngles.z > 180f && this.myTransform.rotation.eulerAngles.z < 314f)
					{
						Quaternion rotation = this.myTransform.rotation;
						Vector3 euler = rotation.eulerAngles;
						euler.z = 315f;
						rotation.eulerAngles = euler;
						this.myTransform.rotation = rotation;
						this.innerBase.rotation = this.anchorRotations;
					}
				}
				// Looks on layer 8 within 40 units for a neighbour to attach to. The first pick
				// must be another unselected TrackElementControl, while later candidates are
				// filtered only by name.
				this.nearColliders = Physics.OverlapSphere(this.myTransform.position, 40f, this.neighbourLayerMask);
				this.firstChosen = false;
				if (this.nearColliders.Length != 0)
				{
					this.nearestTransform = null;
					Collider[] colliderArray = this.nearColliders;
					for (int i = 0; i < colliderArray.Length; i++)
					{
						Collider collider = colliderArray[i];
						if (!this.firstChosen)
						{
							TrackElementControl trackElementControl = (TrackElementControl)collider.GetComponent("TrackElementControl");
							if (collider.gameObject.name == this.gameObject.name || !trackElementControl || trackElementControl.isSelected)
							{
								continue;
							}
							this.nearestTransform = collider.transform;
							this.firstChosen = true;
						}
						else if (collider.gameObject.name != this.gameObject.name && Vector3.Distance(this.nearestTransform.position, this.myTransform.position) > Vector3.Distance(collider.transform.position, this.myTransform.position))
						{
							this.nearestTransform = collider.transform;
						}
					}
					// Parenting to the neighbour needs the grabbed instance and Ctrl or Cmd held.
					// With no candidate found the piece is detached.
					if (this.nearestTransform != null && mover && (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || Input.GetKey("left cmd")  || Input.GetKey("right cmd")))
					{
						this.myTransform.parent = this.nearestTransform;
					}
					else if (this.nearestTransform == null)
					{
						this.myTransform.parent = null;
					}
				}
				if (this.myTransform.parent == null)
				{
					// An unparented piece rounds its rotation to steps of 22.5°: 30 has remainder
					// 7.5 and becomes 22.5, and 35 has remainder 12.5 and becomes 45.
					float remainder = this.origRot.eulerAngles.z % 22.5f;
					if (remainder > 0f)
					{
						if (remainder >= 11f)
						{
							Vector3 euler = this.origRot.eulerAngles;
							euler.z = this.origRot.eulerAngles.z + (22.5f - remainder);
							this.origRot.eulerAngles = euler;
						}
						else
						{
							Vector3 euler = this.origRot.eulerAngles;
							euler.z = this.origRot.eulerAngles.z - remainder;
							this.origRot.eulerAngles = euler;
						}
						this.myTransform.rotation = this.origRot;
					}
					this.RotateAndFixIntoGrid();
				}
				else if (!this.isConnecting && (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || Input.GetKey("left cmd") || Input.GetKey("right cmd")))
				{
					// A parented piece with Ctrl or Cmd held snaps its local position to a 1-unit
					// grid.
					this.FixObjectIntoGrid(1);
				}
				if (!this.isForeverDynamic)
				{
					for (int j = 1; j <= this.innerAnchor.childCount; j++)
					{
						this.innerAnchor.Find(string.Concat("Column", j.ToString())).rotation = this.anchorRotations;
					}
				}
			}
		}
		// The obstacle is kept at its rest local pose relative to the piece.
		this.myObstacle.localPosition = this.obstacleOrigPos;
		this.myObstacle.localRotation = this.obstacleOrigRot;
	}

	/// <summary>
	/// Set after a follower has taken its anchor, and cleared when no group drag is active.
	/// </summary>
	private bool passed;

	public virtual void ReleaseObject()
	{
		Vector2 pointer = Input.mousePosition;
		if (GUISettingss.ps3)
		{
			pointer = GUIMouse.pos;
		}
		if (!this.isSelected)
		{
			return;
		}
		// First release of a connecting root: the root copies the far end's box collider into its
		// own collider and highlight, enables the builder, detaches the far end, and appends its
		// x, y and z to the name.
		if ((!this.isConnecting || !(this.childGO != null) ? false : this.isFirstRelease))
		{
			this.isFirstRelease = false;
			if (!this.isInGame)
			{
				(base.GetComponent(typeof(BoxCollider)) as BoxCollider).center = (this.childGO.GetComponent(typeof(BoxCollider)) as BoxCollider).center;
				(base.GetComponent(typeof(BoxCollider)) as BoxCollider).size = (this.childGO.GetComponent(typeof(BoxCollider)) as BoxCollider).size;
				if (this.innerCube)
				{
					this.innerCube.localPosition = (this.childGO.GetComponent(typeof(BoxCollider)) as BoxCollider).center;
					this.innerCube.localScale = (this.childGO.GetComponent(typeof(BoxCollider)) as BoxCollider).size;
					this.builder.enabled = true;
				}
			}
			this.childGO.transform.parent = null;
			base.gameObject.name = string.Concat(new string[] { base.gameObject.name, "*", this.childGO.transform.position.x.ToString(), "*", this.childGO.transform.position.y.ToString(), "*", this.childGO.transform.position.z.ToString() });
		}
		if (this.isConnecting)
		{
			// The out end writes its own position and the isDown flag into the root's name,
			// keeping the root's original prefix cached from the part before the first '*'.
			if (this.parentGO)
			{
				if (string.IsNullOrEmpty(this.parentOrigName))
				{
					this.nameParts = this.parentGO.name.Split('*');
					this.parentOrigName = this.nameParts[0];
					this.parentGO.name = string.Concat(new string[] { this.parentOrigName, "*", this.myTransform.position.x.ToString(), "*", this.myTransform.position.y.ToString(), "*", this.myTransform.position.z.ToString(), "*", (this.builder.isDown ? "1" : "0") });
				}
				else
				{
					this.parentGO.name = string.Concat(new string[] { this.parentOrigName, "*", this.myTransform.position.x.ToString(), "*", this.myTransform.position.y.ToString(), "*", this.myTransform.position.z.ToString(), "*", (this.builder.isDown ? "1" : "0") });
				}
			}
			else
			{
				this.nameParts = base.gameObject.name.Split('*');
				// This branch expects the name to already have x, y and z fields from the first
				// release; otherwise nameParts[1..3] throws.
				base.gameObject.name = string.Concat(new string[] { this.nameParts[0], "*", this.nameParts[1], "*", this.nameParts[2], "*", this.nameParts[3], "*", (this.builder.isDown ? "1" : "0") });
			}
		}
		// Releasing in the editor with the pointer below 84 pixels (ps3) or 100 pixels (other
		// input) deletes every selected object, outside vr.
		if ((!this.isInGame && GUISettingss.ps3 && !GUISettingss.vr && (double)pointer.y < 84))
		{
			this.DestroyMe();
		}
		else if ((!this.isInGame && !GUISettingss.ps3 && !GUISettingss.vr && (double)pointer.y < 100))
		{
			this.DestroyMe();
		}
		
		// Commits the pose that Update restores on later frames, and always leaves the piece
		// unparented.
		this.origRot = this.myTransform.rotation;
		GUISettingss.isObjectInstanced = false;
		this.origPos = this.myTransform.position;
		this.isMoving = false;
		this.myTransform.parent = null;
	}

	public virtual void DestroyMe()
	{
		// Walks the list backwards and clears it afterwards. Unity destroys the objects at the end
		// of the frame, so the release code above can still finish.
		for (int i = EditHelper.selectedObjects.Count - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(EditHelper.selectedObjects[i]);
		}
		EditHelper.selectedObjects.Clear();
	}

	public virtual void OnDestroy()
	{
		// Destroying either end of a connecting piece destroys the other end too.
		if (this.isConnecting && this.parentGO)
		{
			UnityEngine.Object.Destroy(this.parentGO);
		}
		if (this.isConnecting && this.childGO)
		{
			UnityEngine.Object.Destroy(this.childGO);
		}
	}

	public virtual void RotateAndFixIntoGrid()
	{
		// Moves the local position into the piece's rotated frame, snaps it to 25 units there when
		// Ctrl or Cmd is held, and rotates it back, so the grid follows the piece's tilt. The z is
		// reset to 0 on the way.
		this.myTransform.localPosition = this.RotateVector(this.myTransform.localPosition, this.origRot.eulerAngles.z);
		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || Input.GetKey("left cmd")  || Input.GetKey("right cmd"))
		{
			this.FixObjectIntoGrid(25);
		}
		this.myTransform.localPosition = this.RotateVector(this.myTransform.localPosition, -this.origRot.eulerAngles.z);
	}

	public virtual void FixObjectIntoGrid(int scale)
	{
		// C# % keeps the sign of the dividend, so the remainders are negative for negative
		// coordinates.
		float remainderX = this.myTransform.localPosition.x % scale;
		float remainderY = this.myTransform.localPosition.y % scale;
		if (remainderX != 0f)
		{
			// Rounds each axis to the nearest multiple, with ties away from zero. With scale 25:
			// 37 becomes 25, 40 becomes 50, -40 becomes -50 and -37 becomes -25.
			if (Mathf.Abs(remainderX) >= scale * 0.5f)
			{
				if (this.myTransform.localPosition.x >= 0f)
				{
					Vector3 localPos = this.myTransform.localPosition;
					localPos.x = this.myTransform.localPosition.x + (scale - remainderX);
					this.myTransform.localPosition = localPos;
				}
				else
				{
					Vector3 localPos = this.myTransform.localPosition;
					localPos.x = this.myTransform.localPosition.x - (scale + remainderX);
					this.myTransform.localPosition = localPos;
				}
			}
			else if (this.myTransform.localPosition.x >= 0f)
			{
				Vector3 localPos = this.myTransform.localPosition;
				localPos.x = this.myTransform.localPosition.x - remainderX;
				this.myTransform.localPosition = localPos;
			}
			else
			{
				Vector3 localPos = this.myTransform.localPosition;
				localPos.x = this.myTransform.localPosition.x - remainderX;
				this.myTransform.localPosition = localPos;
			}
		}
		if (remainderY != 0f)
		{
			if (Mathf.Abs(remainderY) >= scale * 0.5f)
			{
				if (this.myTransform.localPosition.y >= 0f)
				{
					Vector3 localPos = this.myTransform.localPosition;
					localPos.y = this.myTransform.localPosition.y + (scale - remainderY);
					this.myTransform.localPosition = localPos;
				}
				else
				{
					Vector3 localPos = this.myTransform.localPosition;
					localPos.y = this.myTransform.localPosition.y - (scale + remainderY);
					this.myTransform.localPosition = localPos;
				}
			}
			else if (this.myTransform.localPosition.y >= 0f)
			{
				Vector3 localPos = this.myTransform.localPosition;
				localPos.y = this.myTransform.localPosition.y - remainderY;
				this.myTransform.localPosition = localPos;
			}
			else
			{
				Vector3 localPos = this.myTransform.localPosition;
				localPos.y = this.myTransform.localPosition.y - remainderY;
				this.myTransform.localPosition = localPos;
			}
		}
	}

	public virtual Vector3 RotateVector(Vector3 vect, float angle)
	{
		// Rotates x/y by angle degrees, turning clockwise for a positive angle, and drops z: (1,0)
		// at 90 gives (0,-1).
		return new Vector3(vect.x * Mathf.Cos(0.017453292f * angle) + vect.y * Mathf.Sin(0.017453292f * angle), -vect.x * Mathf.Sin(0.017453292f * angle) + vect.y * Mathf.Cos(0.017453292f * angle), 0f);
	}
}
