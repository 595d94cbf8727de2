/*
 * Drives one bike's rider: animation while riding, and a switch to a free ragdoll on a crash or
 * eject. Update reads input and the shared GUISettingss flags. Its first crash frame unparents the
 * rider, gathers the bike's joints and starts two coroutines. DetachFromBike breaks the hand
 * joints and swaps the live bike for a static copy that inherits its motion, while ResetRagdoll
 * re-limits the body joints over several frames.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RiderAnimControl: MonoBehaviour {
	public float animationSpeed;
	GameObject bike;
	public bool wasPilotTouched;
	public bool isCrashed;
	public Transform leftHand;
	public Transform rightHand;
	public GameObject staticBike;
	public GameObject staticGhostBike;
	Component[] myJoints;
	bool isCrashing;
	public int playerNumber;
	Animation anim;
	bool isInGame;
	bool isInBadPosition;
	bool staticCreated;
	float offsetTime;
	bool deathSent;
	SpringJoint spring1;
	SpringJoint spring2;
	SpringJoint spring3;
	public bool helmetOn;
	public string animString;
	string prevAnim;
	public CharacterJoint head;
	public CharacterJoint torso;
	public CharacterJoint leftArm;
	public CharacterJoint leftElbow;
	public CharacterJoint rightArm;
	public CharacterJoint rightElbow;
	public CharacterJoint leftHip;
	public CharacterJoint rightHip;
	public CharacterJoint leftKnee;
	public CharacterJoint rightKnee;
	public bool isSuicide;
	/// <summary>
	/// Static, so every rider sees it: Update takes it as a request for player 1 in single-player
	/// and for player 2 in multiplayer, then clears it.
	/// </summary>
	public static bool eject;
	
	/// <summary>
	/// Collisions of layer 13 with layers 0 and 9 stay off until Update's first crash frame turns
	/// them back on. playerNumber is set only after one frame, and Update returns early while it is
	/// 0.
	/// </summary>
	public virtual IEnumerator  Start (){
        eject = false;
		deathSent = false;
        isInGame = Application.loadedLevelName.Equals("Game");
		bike = transform.parent.gameObject;
		Physics.IgnoreLayerCollision(0, 13,true);
		Physics.IgnoreLayerCollision(9, 13,true);
		yield return null;
		// Player 2 is a parent whose name contains 2; any other name gives player 1.
		playerNumber = transform.parent.gameObject.name.Contains("2")?2:1;
		anim = GetComponent<Animation>();
		animString = "Riding";
		if(anim){
			anim.wrapMode = WrapMode.Once;
        }
    }




	public virtual void  Update (){
		if(this.playerNumber==0)return;
		// During replay the rider is held in Riding and no input or crash logic runs.
		if(GUISettingss.isOnReplay){
			if(animString!="Riding"){
				animString = "Riding";
				anim.Play(animString);
			}
			return;
		}
		if(playerNumber==2){
            // Player 2 crashes on its X2 button, or on the eject flag only in multiplayer. Input
            // is ignored while paused, and clearing eject makes one request act once.
            if ((InputManager.GetButtonDown("X2", playerNumber) || (eject && GUISettingss.multiplayer)) && !GUINavegation.paused) {
                isCrashed = true;
                isSuicide = true;
				eject = false;
			}
		}
        else{
            // Player 1 also listens to Retire and takes eject only outside multiplayer.
            if((Input.GetButtonDown("Retire") || InputManager.GetButtonDown("X2", playerNumber)||(eject && !GUISettingss.multiplayer))){
                if(!GUINavegation.paused) {
					isCrashed = true;
					isSuicide = true;
					eject = false;
				}
			}
		}
		if(GUISettingss.isEndReached)animString = "Happy";
		// A clip restarts only when animString changed since last frame, and never once crashed,
		// so the Pain clip played below stays.
		if(anim && !isCrashed && animString!=prevAnim){
			anim.Play(animString);
		}
		prevAnim = animString;
		if(isCrashed){
			if(playerNumber==1){
				GUISettingss.isPilotCrashed = true;
			}
			else{
				GUISettingss.isPilot2Crashed = true;
			}
			if(!GUISettingss.isOnReplay){
				// Once the static copy exists, an original bike that is still alive (kept when the
				// end was reached) is held at y = -10000 every frame.
				if(staticCreated){
					if(bike!=null){
						Vector3 pos = bike.transform.position;
						pos.y = -10000;
						bike.transform.position = pos;
					}
				}
			}
			// One-time crash setup. The Z freeze goes through transform.parent, so it must come
			// before unparenting; bike still refers to that object afterwards. myJoints is filled
			// before DetachFromBike starts, because the coroutine loops over it at once.
			if(!isCrashing){
				Debug.Log("isCrashing");
				Physics.IgnoreLayerCollision(0, 13,false);
				Physics.IgnoreLayerCollision(9, 13,false);
				isCrashing = true;
				transform.parent.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
				transform.parent = null;
				myJoints = bike.GetComponents(typeof(ConfigurableJoint));
				StartCoroutine(DetachFromBike());
				StartCoroutine(ResetRagdoll());
				if(anim){
					animString = "Pain";
					anim.Play(animString);
				}
			}
            // Keeps the crashed rider between y = -1200 and 3000 and stops its body at the bound:
            // a rider at y = 3500 is put back at 3000 with zero velocity.
            if (transform.position.y > 3000)
            {
                Vector3 v1 = transform.position;
                v1.y = 3000;
                transform.position = v1;
                GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
            }
            if (transform.position.y < -1200)
            {
                Vector3 v1 = transform.position;
                v1.y = -1200;
                transform.position = v1;
                GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
            }
        }
	}
	
	/// <summary>
	/// Returns the y of the trace point that begins the segment holding myPos.x, over the half-open
	/// range (trace[i].x, trace[i+1].x]; the first match wins. With points (0,5) and (10,8), x = 4
	/// gives 5, while x = 0 or any x past the last point gives 0.
	/// </summary>
	public virtual float TrackHeight ( Vector3 myPos  ){
		for(int i =0; i <  TerrainControl.trace.Count-1; i ++ )
		{
			if(  TerrainControl.trace[i].x < myPos.x && myPos.x <= TerrainControl.trace[i+1].x )
			{
				return  TerrainControl.trace[i].y ;
			}
		}
		return 0.0f;
	}
	
	/// <summary>
	/// While crashing, each physics step caps every body below the rider at speed 100; the rider's
	/// own body is not visited.
	/// </summary>
	public virtual void  FixedUpdate (){
		if(isCrashed||isCrashing){
			SetSpeedRecursively(this.gameObject, 100);
		}
    }

    /// <summary>
    /// Scales down each descendant body's velocity that is above newSpeed, keeping its direction:
    /// speed 250 with cap 100 is multiplied by 100/250 = 0.4.
    /// </summary>
    public virtual void SetSpeedRecursively ( GameObject obj,   float newSpeed  )
  {
    foreach (Transform child in obj.transform) {
      Rigidbody r = child.GetComponent<Rigidbody>();
      if (r) {
        float s = r.linearVelocity.magnitude;
        if (s > newSpeed )
          r.linearVelocity = r.linearVelocity * newSpeed / s;
      }
      SetSpeedRecursively(child.gameObject, newSpeed);
    }
  }

  /// <summary>
  /// Joints to bodies whose names contain Right or Left get zero break force and torque, so physics
  /// breaks them and frees the hands. The bike is replaced only after the following frame.
  /// </summary>
  public virtual IEnumerator  DetachFromBike (){
		Debug.Log("DetachFromBike");
        foreach(Component c in myJoints){
		ConfigurableJoint j = (ConfigurableJoint)c;
			if(j!=null){
				if(j.connectedBody.name.IndexOf("Right")>-1||j.connectedBody.name.IndexOf("Left")>-1){
					j.breakForce = 0;
					j.breakTorque = 0;
				}
			}
		}
		yield return null;
		// Eject impulse on the torso, toward bike up minus bike right. f is 1250 plus ten times
		// the bike's speed when it moves toward +x: velocity (20, 0, 0) gives 1450, and any
		// velocity with x <= 0 gives 1250.
		if(isSuicide){
			float f = 1250+(bike.GetComponent<Rigidbody>().linearVelocity.x>0?10*bike.GetComponent<Rigidbody>().linearVelocity.magnitude:0);
			Debug.Log("Force to Torso");
			torso.GetComponent<Rigidbody>().AddForce((bike.transform.up-bike.transform.right)*f,ForceMode.Impulse);
		}
		// Player 2's copy gets 2 appended to its name, and its TRIAL child is looked up by that
		// name to receive this player's bike style.
		GameObject newBike = GameObject.Instantiate(staticBike,bike.transform.position,bike.transform.rotation) as GameObject;
		if(playerNumber==2){
			newBike.name = newBike.name + "2";
		}
		GameObject theTrial = GameObject.Find(newBike.name + "/TRIAL");
		if(theTrial){
			theTrial.SendMessage("ChangeStyle", GUISettingss.bikeStyle[playerNumber-1]);
		}
		yield return null;
		// Game mode 2 adds a ghost copy, on layer 9 for player 2 and 18 for player 1.
		if(GUISettingss.gameMode == 2){
			GameObject myGhostBike = GameObject.Instantiate(staticGhostBike, bike.transform.position, bike.transform.rotation) as GameObject;
			if(playerNumber==2) {
				myGhostBike.name = myGhostBike.name + "2";
				SetLayerRecursively(myGhostBike, 9);
			}
			else {
				SetLayerRecursively(myGhostBike, 18);
			}
			theTrial = GameObject.Find(myGhostBike.name + "/TRIAL");
			if(theTrial) {
				theTrial.SendMessage("ChangeStyle", GUISettingss.bikeStyle[playerNumber-1]);
			}
		}
		if (this.isInGame) {
			if (playerNumber == 1) {
				Recorder.Instance.RegisterBike(GUISettingss.bike[0], GUISettingss.bikeStyle[0],
					bike.transform.position, bike.transform.rotation, GUISettingss.gameMode == 2);
			}
			else {
				Recorder.Instance.RegisterBike2(GUISettingss.bike[1], GUISettingss.bikeStyle[1],
					bike.transform.position, bike.transform.rotation, GUISettingss.gameMode == 2);
			}
		}
		if(newBike){
			MotoSound ms = (MotoSound) newBike.GetComponent(typeof(MotoSound));
			// Mode 1 puts the copy on layer 14 (player 1) or 19 (player 2), and mode 2 on 15 or
			// 20; other modes keep the prefab's layers.
			if(GUISettingss.gameMode == 1)SetLayerRecursively(newBike, playerNumber==2?19:14);
			if(GUISettingss.gameMode == 2)SetLayerRecursively(newBike, playerNumber==2?20:15);
			// No crash sound plays for ejects or when wasPilotTouched is set. A rear wheel
			// spinning over 5 rad/s adds the fade, and it is read before the original is moved.
			if(!isSuicide && !this.wasPilotTouched) {
				ms.PlayCrash();
			}
			if(bike.transform.Find("TRIAL/RearWheel").GetComponent<Rigidbody>().angularVelocity.magnitude>5) {
				ms.PlayFade();
			}
			// The copy takes over the live bike's velocities and body pose so it continues that
			// motion.
			newBike.GetComponent<Rigidbody>().linearVelocity =  bike.GetComponent<Rigidbody>().linearVelocity;
			newBike.GetComponent<Rigidbody>().angularVelocity = bike.GetComponent<Rigidbody>().angularVelocity;
			newBike.GetComponent<Rigidbody>().position =bike.GetComponent<Rigidbody>().position;
			newBike.GetComponent<Rigidbody>().rotation = bike.GetComponent<Rigidbody>().rotation;
			// The original is sunk to y = -10000 and destroyed unless the end was reached; in that
			// case Update keeps it sunk.
			Vector3 pos = bike.transform.position;
			pos.y = -10000;
			bike.transform.position = pos;
			bike.SetActive(false);			
			bike.SetActive(true);
			staticCreated = true;
			if(!GUISettingss.isEndReached)Destroy(bike);
		}
	}
	
	public virtual void SetLayerRecursively ( GameObject obj,   int newLayer  ){
		obj.layer = newLayer;
		foreach (Transform child in obj.transform){
			SetLayerRecursively (child.gameObject, newLayer);
		}
    }
    /// <summary>
    /// Sets interpolation and continuous collision detection on the bodies of direct children only;
    /// deeper descendants are not visited.
    /// </summary>
    public virtual void SetCDMRecursively ( GameObject obj  )
  {
    foreach(Transform child in obj.transform) {
		var r = child.GetComponent<Rigidbody>();
      if (r) {
        r.interpolation = RigidbodyInterpolation.Interpolate;
        r.collisionDetectionMode = CollisionDetectionMode.Continuous;
      }
    }
  }

	/// <summary>
	/// Outside game mode 2 the rider moves to layer 11. All ten joints get projection on and
	/// preprocessing off, then one joint's limits change per frame, then the head springs are
	/// added. Each limit is a struct, so it is copied, edited and assigned back.
	/// </summary>
	public virtual IEnumerator  ResetRagdoll (){
		if(GUISettingss.gameMode<2)SetLayerRecursively(this.gameObject, 11);
		SetCDMRecursively(this.gameObject);
		head.enableProjection = true;
		torso.enableProjection = true;
		leftArm.enableProjection = true;
		leftElbow.enableProjection = true;
		rightArm.enableProjection = true;
		rightElbow.enableProjection = true;
		leftHip.enableProjection = true;
		rightHip.enableProjection = true;
		leftKnee.enableProjection = true;
		rightKnee.enableProjection = true;
		head.enablePreprocessing = false;
		torso.enablePreprocessing = false;
		leftArm.enablePreprocessing = false;
		leftElbow.enablePreprocessing = false;
		rightArm.enablePreprocessing = false;
		rightElbow.enablePreprocessing = false;
		leftHip.enablePreprocessing = false;
		rightHip.enablePreprocessing = false;
		leftKnee.enablePreprocessing = false;
		rightKnee.enablePreprocessing = false;
		yield return null;
		SoftJointLimit lowTwist = torso.lowTwistLimit;
		lowTwist.limit = -20;
		torso.lowTwistLimit = lowTwist;
		
		SoftJointLimit highTwist = torso.highTwistLimit;
		highTwist.limit = 20;
		torso.highTwistLimit = highTwist;

		SoftJointLimit swing1 = torso.swing1Limit;
		swing1.limit = 10;
		torso.swing1Limit = swing1;
		yield return null;

		lowTwist = leftArm.lowTwistLimit;
		lowTwist.limit = -20;
		leftArm.lowTwistLimit = lowTwist;
		
		highTwist = leftArm.highTwistLimit;
		highTwist.limit = 20;
		leftArm.highTwistLimit = highTwist;

		swing1 = leftArm.swing1Limit;
		swing1.limit = 10;
		leftArm.swing1Limit = swing1;

		SoftJointLimit swing2 = leftArm.swing2Limit;
		swing2.limit = 10;
		leftArm.swing2Limit = swing2;
		yield return null;

		lowTwist = rightArm.lowTwistLimit;
		lowTwist.limit = -20;
		rightArm.lowTwistLimit = lowTwist;
		
		highTwist = rightArm.highTwistLimit;
		highTwist.limit = 20;
		rightArm.highTwistLimit = highTwist;

		swing1 = rightArm.swing1Limit;
		swing1.limit = 10;
		rightArm.swing1Limit = swing1;

		swing2 = rightArm.swing2Limit;
		swing2.limit = 10;
		rightArm.swing2Limit = swing2;
		yield return null;

		// Elbows mirror each other, twisting -40..10 on the left and -10..40 on the right. Swing
		// limits of 0 lock both swing axes, and dampers of 1000 damp motion at the limits.
		lowTwist = leftElbow.lowTwistLimit;
		lowTwist.limit = -40;
		leftElbow.lowTwistLimit = lowTwist;
		
		highTwist = leftElbow.highTwistLimit;
		highTwist.limit = 10;
		leftElbow.highTwistLimit = highTwist;

		SoftJointLimitSpring lowTwistSpring = leftElbow.twistLimitSpring;
		lowTwistSpring.damper = 1000;
		leftElbow.twistLimitSpring = lowTwistSpring;

		swing1 = leftElbow.swing1Limit;
		swing1.limit = 0;
		leftElbow.swing1Limit = swing1;

		SoftJointLimitSpring swing1Spring = leftElbow.swingLimitSpring;
		swing1Spring.damper = 1000;
		leftElbow.swingLimitSpring = swing1Spring;

		swing2 = leftElbow.swing2Limit;
		swing2.limit = 0;
		leftElbow.swing2Limit = swing2;
		yield return null;

		lowTwist = rightElbow.lowTwistLimit;
		lowTwist.limit = -10;
		rightElbow.lowTwistLimit = lowTwist;
		
		highTwist = rightElbow.highTwistLimit;
		highTwist.limit = 40;
		rightElbow.highTwistLimit = highTwist;

		lowTwistSpring = rightElbow.twistLimitSpring;
		lowTwistSpring.damper = 1000;
		rightElbow.twistLimitSpring = lowTwistSpring;

		swing1 = rightElbow.swing1Limit;
		swing1.limit = 0;
		rightElbow.swing1Limit = swing1;

		swing1Spring = rightElbow.swingLimitSpring;
		swing1Spring.damper = 1000;
		rightElbow.swingLimitSpring = swing1Spring;

		swing2 = rightElbow.swing2Limit;
		swing2.limit = 0;
		rightElbow.swing2Limit = swing2;
		yield return null;

		lowTwist = leftHip.lowTwistLimit;
		lowTwist.limit = -40;
		leftHip.lowTwistLimit = lowTwist;
		
		highTwist = leftHip.highTwistLimit;
		highTwist.limit = 40;
		leftHip.highTwistLimit = highTwist;

		swing1 = leftHip.swing1Limit;
		swing1.limit = 30;
		leftHip.swing1Limit = swing1;

		swing2 = leftHip.swing2Limit;
		swing2.limit = 30;
		leftHip.swing2Limit = swing2;
		yield return null;

		lowTwist = rightHip.lowTwistLimit;
		lowTwist.limit = -40;
		rightHip.lowTwistLimit = lowTwist;
		
		highTwist = rightHip.highTwistLimit;
		highTwist.limit = 40;
		rightHip.highTwistLimit = highTwist;

		swing1 = rightHip.swing1Limit;
		swing1.limit = 30;
		rightHip.swing1Limit = swing1;

		swing2 = rightHip.swing2Limit;
		swing2.limit = 30;
		rightHip.swing2Limit = swing2;
		yield return null;

		lowTwist = leftKnee.lowTwistLimit;
		lowTwist.limit = -70;
		leftKnee.lowTwistLimit = lowTwist;
		
		highTwist = leftKnee.highTwistLimit;
		highTwist.limit = 50;
		leftKnee.highTwistLimit = highTwist;

		swing1 = leftKnee.swing1Limit;
		swing1.limit = 0;
		leftKnee.swing1Limit = swing1;
		yield return null;

		lowTwist = rightKnee.lowTwistLimit;
		lowTwist.limit = -70;
		rightKnee.lowTwistLimit = lowTwist;
		
		highTwist = rightKnee.highTwistLimit;
		highTwist.limit = 50;
		rightKnee.highTwistLimit = highTwist;
		
		swing1 = rightKnee.swing1Limit;
		swing1.limit = 0;
		rightKnee.swing1Limit = swing1;
		yield return null;

		// Springs tie the head to each elbow body at the matching hand's local position, with
		// spring and damper 1000. helmetOn widens the head anchors from x = ±0.06 to ±0.12.
		// Automatic connected anchors are turned off so that position is kept.
		spring1 = (SpringJoint) head.gameObject.AddComponent(typeof(SpringJoint));
        spring1.autoConfigureConnectedAnchor = false;
        spring1.connectedBody = leftElbow.GetComponent<Rigidbody>();
        if (helmetOn)
        {
            spring1.anchor = new Vector3(-0.12f, 0, -0.02f);
        }
        else
        {
            spring1.anchor = new Vector3(-0.06f, 0, -0.02f);
        }
        spring1.connectedAnchor = leftHand.localPosition;
        spring1.spring = 1000;
        spring1.damper = 1000;
		spring2 = (SpringJoint) head.gameObject.AddComponent(typeof(SpringJoint));
        spring2.autoConfigureConnectedAnchor = false;
        spring2.connectedBody = rightElbow.GetComponent<Rigidbody>();
        if (helmetOn)
        {
            spring2.anchor = new Vector3(0.12f, 0, -0.02f);
        }
        else
        {
            spring2.anchor = new Vector3(0.06f, 0, -0.02f);
        }
        spring2.connectedAnchor = rightHand.localPosition;
        spring2.spring = 1000;
        spring2.damper = 1000;
		Vector3 limits = leftHand.localEulerAngles;
		limits.z = 70;
		leftHand.localEulerAngles = limits;
		limits = rightHand.localEulerAngles;
		limits.z = -70;
		rightHand.localEulerAngles = limits;
	}
}
