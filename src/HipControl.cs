/*
 * Pushes the hip rigidbody sideways while the bike is fully airborne, scaled by the player's
 * balance input. Start locates the Hips ancestor, the head's PilotHead and the root's Rider
 * animation component. It also records the joint's twist limits. FixedUpdate exits when the body
 * is kinematic, the head is paralysed, the player has crashed, the end is reached, play is
 * disabled or a replay runs. Otherwise it clamps the balance to [-1, 1]. When both wheels are in
 * the air, it adds a force along world right.
 */
using UnityEngine;

[System.Serializable]
public class HipControl : MonoBehaviour {
	public float hipTorque;
	
	private float rightLeft=0;

	private Transform myTransform;
	private Rigidbody myRigidbody;
	private PilotHead pilotHead;
	private bool isInGame;
	RiderAnimControl raiderAnim;
	Moto2 motom2;

	int playerNumber;
	
	CharacterJoint myJoint;
	float lowTwist;
	float highTwist;
	
	bool helmetOn;
	// Use this for initialization
	public virtual void Start ()
	{
		myRigidbody = GetComponent<Rigidbody>();
		myTransform = transform;
		
		isInGame = Application.loadedLevelName.Equals("Game");
		Transform findHips=transform;
		// Climbs the parents until one is named "Hips"; the head's PilotHead and the root's Rider
		// animation component are found from there.
		while(findHips.gameObject.name != "Hips")
		{
			findHips=findHips.parent;
		}
		if(findHips!=null)
		{
			if(findHips.gameObject.name == "Hips")
			{
				pilotHead = (PilotHead)findHips.Find("Spine/Chest/Neck/Head").gameObject.GetComponent(typeof(PilotHead));
			}
			raiderAnim = (RiderAnimControl)transform.root.Find("Rider").GetComponent(typeof(RiderAnimControl));
			
		}
		findHips=null;
		if (isInGame) {
			// Only in the "Game" scene is the transform registered with the Recorder.
			Recorder.Instance.RegisterRecordedObject(myTransform, this.GetType().ToString(), true, true);
		}

		if(transform.root.gameObject.name.Contains("2"))
		{
			playerNumber=2;
		}
		else
		{
			playerNumber=1;
		}
		if(playerNumber==1 && GUISettingss.helmet[0]>0){
			helmetOn=true;
		}
		if(playerNumber==2 && GUISettingss.helmet[1]>0){
			helmetOn=true;
		}
		motom2=(Moto2)transform.root.GetComponent(typeof(Moto2));
		
		myJoint = (CharacterJoint) gameObject.GetComponent(typeof(CharacterJoint));
		lowTwist=myJoint.lowTwistLimit.limit;
		highTwist=myJoint.highTwistLimit.limit;
		
	}
	
	// Update is called once per frame
	public virtual void FixedUpdate ()
	{
		if(myRigidbody.isKinematic || pilotHead.isParalized)
		{
			return;
		}
		
		// Crash checks and balance selection use the animation component's player number, while
		// the airborne check below uses the number taken from this root's name.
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
			
			// Example: a balance of 2.5 clamps to 1; with hipTorque 500 the force is 500 × 0.01 =
			// 5 along world +x.
			if(rightLeft<-1)
			{
				rightLeft=-1;
			}
			if(rightLeft>1)
			{
				rightLeft=1;
			}
			
			bool inAir=false;
			if(playerNumber==1 && Moto2.isFrontOnAir && Moto2.isRearOnAir)
			{
				inAir=true;
			}
			if(playerNumber==2 && Moto2.isFrontOnAir2 && Moto2.isRearOnAir2)
			{
				inAir=true;
			}
			if(inAir)
			{
				myRigidbody.AddForce((Vector3.right)*rightLeft*hipTorque*0.01f);
			}
		}
	}
}
