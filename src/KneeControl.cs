/*
 * Twists a knee rigidbody about the world forward axis in proportion to the player's clamped
 * balance input. Unlike the hip, it does not need the bike to be airborne. Start finds the head's
 * PilotHead and the Rider animation component. It registers with the Recorder in the "Game" scene,
 * stores the twist limits and sets the side from the object's name.
 */
using UnityEngine;
[System.Serializable]
public class KneeControl : MonoBehaviour {
	public float kneeTorque;
	
	private float rightLeft=0;
	
	private Rigidbody myRigidbody;
	private PilotHead pilotHead;
	private bool isInGame;
	
	private Transform myTransform;
	RiderAnimControl raiderAnim;
	bool isLeft;
	CharacterJoint myJoint;
	float lowTwist;
	float highTwist;

	// Use this for initialization
	public virtual void Start ()
	{
		myTransform = transform;
		Transform findHips=transform;
		// Stops at either "CADERA" or "Hips"; under "CADERA" the head is found by its PilotHead.
		while(findHips.gameObject.name != "CADERA" && findHips.gameObject.name != "Hips")
		{
			findHips=findHips.parent;
		}
		if(findHips!=null)
		{
			if(findHips.gameObject.name == "Hips")
			{
				pilotHead = (PilotHead)findHips.Find("Spine/Chest/Neck/Head").gameObject.GetComponent(typeof(PilotHead));
			}
			else
			{
				pilotHead = (PilotHead)findHips.GetComponentInChildren(typeof(PilotHead));
			}
			raiderAnim = (RiderAnimControl)transform.root.Find("Rider").GetComponent(typeof(RiderAnimControl));
			
		}
		findHips=null;
		
		myRigidbody = GetComponent<Rigidbody>();
		
		isInGame = Application.loadedLevelName.Equals("Game");
		if (isInGame) {
			Recorder.Instance.RegisterRecordedObject(myTransform, this.GetType().ToString(), true, true);
		}
		
		
		myJoint = (CharacterJoint) gameObject.GetComponent(typeof(CharacterJoint));
		lowTwist=myJoint.lowTwistLimit.limit;
		highTwist=myJoint.highTwistLimit.limit;
		// Side is taken from the name: "IZQ" or "Left" marks a left knee.
		if(gameObject.name.Contains("IZQ") || gameObject.name.Contains("Left") )
		{
			isLeft=true;
		}
		else
		{
			isLeft=false;
		}
	}
	
	// Update is called once per frame
	public virtual void FixedUpdate ()
	{
		// Same early exits as the hip: kinematic body, paralysed head, crashed player, end
		// reached, play disabled or replay.
		if(myRigidbody.isKinematic || pilotHead.isParalized)
		{
			return;
		}
		if(raiderAnim.playerNumber==1 && GUISettingss.isPilotCrashed)
		{
			return;
		}
		if(raiderAnim.playerNumber==2 && GUISettingss.isPilot2Crashed)
		{
			return;
		}
		if(GUISettingss.isEndReached || !GUISettingss.canPlay || GUISettingss.isOnReplay)
		{
			return;
		}
		if(!GUINavegation.paused)
		{
			if(raiderAnim.playerNumber==1)
			{
			 	rightLeft=Moto2.balance1;
			}
			if(raiderAnim.playerNumber==2)
			{
			 	rightLeft=Moto2.balance2;
			}
			if(rightLeft<-1)
			{
				rightLeft=-1;
			}
			if(rightLeft>1)
			{
				rightLeft=1;
			}
		}
		// This line sits outside the pause check, so while paused it keeps applying the last
		// stored balance. Example: a balance of 1 with kneeTorque 200 gives a torque of -200 about
		// z.
		myRigidbody.AddTorque((Vector3.forward)*rightLeft*-kneeTorque);
	}
}
