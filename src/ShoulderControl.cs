/*
 * Applies roll torque to a rider's shoulder body from its player's balance input, and narrows the
 * shoulder's twist once that player crashes. Start finds the PilotHead and RiderAnimControl that
 * FixedUpdate reads every physics step.
 */
using UnityEngine;

[System.Serializable]
public class ShoulderControl : MonoBehaviour {
	public float shoulderTorque;
	float rightLeft;
	Rigidbody myRigidbody;
	bool isInGame;
	Transform myTransform;
	PilotHead pilotHead;
	RiderAnimControl raiderAnim;
	private CharacterJoint myJoint;
	private float lowTwist;
	private float highTwist;	
	public virtual void  Start (){
		myTransform = transform;
		myRigidbody = GetComponent<Rigidbody>();
		isInGame = Application.loadedLevelName.Equals("Game");
		Transform root = transform;
		for(;root.gameObject.name!="HOMBROS"&&root.gameObject.name!="Chest";){
			root = root.parent;
		}
		if(root!=null){
			// FixedUpdate reads pilotHead every step: under "HOMBROS" the head is found by its PilotHead.
			if(root.gameObject.name=="Chest"){
				pilotHead = (PilotHead) root.Find("Neck/Head").gameObject.GetComponent(typeof(PilotHead));
			}else{
				pilotHead = (PilotHead) root.GetComponentInChildren(typeof(PilotHead));
			}
			// The RiderAnimControl sits on a child named Rider under the hierarchy's root; its
			// playerNumber picks which crash flag and balance value apply.
			raiderAnim = (RiderAnimControl) transform.root.Find("Rider").GetComponent(typeof(RiderAnimControl));
		}
		root = null;
		if(isInGame)
			Recorder.Instance.RegisterRecordedObject(myTransform, GetType().ToString(), true, true);
		myJoint = (CharacterJoint) gameObject.GetComponent(typeof(CharacterJoint));
		lowTwist = myJoint.lowTwistLimit.limit;
		highTwist = myJoint.highTwistLimit.limit;
		
	}
	
	public virtual void  FixedUpdate (){
		if(myRigidbody.isKinematic||pilotHead.isParalized)return;
		// After the matching pilot crashes, the twist range is set to -10..10 degrees every step
		// and no torque is added.
		if(raiderAnim.playerNumber==1&&GUISettingss.isPilotCrashed){
			SoftJointLimit lowTwist = myJoint.lowTwistLimit;
			lowTwist.limit = -10;
			myJoint.lowTwistLimit = lowTwist;
			SoftJointLimit highTwist = myJoint.highTwistLimit;
			highTwist.limit = 10;
			myJoint.highTwistLimit = highTwist;
			return;
		}
		if(raiderAnim.playerNumber==2&&GUISettingss.isPilot2Crashed){
			SoftJointLimit lowTwist = myJoint.lowTwistLimit;
			lowTwist.limit = -10;
			myJoint.lowTwistLimit = lowTwist;
			SoftJointLimit highTwist = myJoint.highTwistLimit;
			highTwist.limit = 10;
			myJoint.highTwistLimit = highTwist;
			return;
		}
		if(GUISettingss.isEndReached||!GUISettingss.canPlay||GUISettingss.isOnReplay)return;
		// While paused, rightLeft keeps its last value.
		if(!GUINavegation.paused){
			if(raiderAnim.playerNumber==1)rightLeft = Moto2.balance1;
			if(raiderAnim.playerNumber==2)rightLeft = Moto2.balance2;
			rightLeft = Mathf.Clamp(rightLeft, -1, 1);
		}
		// Torque about +z is 0.1 × shoulderTorque when |rightLeft| < 0.5 and -1000 ×
		// shoulderTorque above 0.5; values of -0.5 or less, or exactly 0.5, add none. With
		// shoulderTorque 2, 0.2 gives 0.2 and 0.8 gives -2000.
		if(Mathf.Abs(rightLeft)<0.5f){
			myRigidbody.AddTorque(Vector3.forward*shoulderTorque*0.1f);
		}
		if(rightLeft>0.5f){
			myRigidbody.AddTorque(Vector3.forward*-shoulderTorque*1000f);
		}
  }
}
