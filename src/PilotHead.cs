/*
 * Drives the head and its parent's joints. While paralysed, the head's twist limits are widened to
 * 30 and 40. When paralysis ends, they are set back to -10 and 0. During normal riding, fast
 * forward motion makes the rider look back: both swing limits are widened, torque is applied and
 * the animation string becomes "Look Back". Otherwise both limits shrink back to zero and the
 * string becomes "Riding".
 */
using UnityEngine;
[System.Serializable]
public class PilotHead : MonoBehaviour {
	
	CharacterJoint myJoint;
	CharacterJoint myParentJoint;
	
	public bool isParalized;
	float motorInput;
	public float rotSpeed=2500f;
	Rigidbody bike;
	Rigidbody bikeWheel;
	Rigidbody myRigidbody;
	Rigidbody myParentRigidbody;
	
	
	bool wasParalyzed;
	
	RiderAnimControl riderAnim;
	
	public virtual void Start () {
		isParalized=false;
		myRigidbody=GetComponent<Rigidbody>();
		// The parent's rigidbody and joint are changed together with the head's.
		myParentRigidbody=transform.parent.GetComponent<Rigidbody>();
		myJoint = (CharacterJoint) gameObject.GetComponent(typeof(CharacterJoint));
		myParentJoint = (CharacterJoint) transform.parent.GetComponent(typeof(CharacterJoint));
		bike=transform.root.GetComponent<Rigidbody>();
		riderAnim=(RiderAnimControl)transform.root.Find("Rider").GetComponent(typeof(RiderAnimControl));
		bikeWheel=transform.root.Find("TRIAL/Manubrio/FrontWheel").GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(isParalized)
		{
			wasParalyzed=true;
			// SoftJointLimit is a struct, so each limit is copied, changed and assigned back to
			// take effect.
			SoftJointLimit sjl = myJoint.lowTwistLimit;
			sjl.limit=30;
			myJoint.lowTwistLimit=sjl;
			sjl = myJoint.highTwistLimit;
			sjl.limit=40;
			myJoint.highTwistLimit=sjl;
			return;
		}
		if(wasParalyzed)
		{
			wasParalyzed=false;
			SoftJointLimit sjl = myJoint.lowTwistLimit;
			sjl.limit=-10;
			myJoint.lowTwistLimit=sjl;
			sjl = myJoint.highTwistLimit;
			sjl.limit=0;
			myJoint.highTwistLimit=sjl;
		}
		if(riderAnim.playerNumber==1 && GUISettingss.isPilotCrashed || riderAnim.playerNumber==2 && GUISettingss.isPilot2Crashed || myJoint==null || riderAnim.playerNumber==1 && !GUISettingss.isCameraReady || riderAnim.playerNumber==2 && !GUISettingss.isCameraReady2 || bike==null || bikeWheel==null || GUISettingss.isOnReplay)
		{
			return;
		}
		
		// Looking back needs the front wheel spinning above 1.125 rad/s about z and the bike
		// moving faster than 5; it then returns before the limits shrink.
		if(bikeWheel.angularVelocity.z>1.125f)
		{
			if(bike.linearVelocity.magnitude>5)
			{
			SoftJointLimit sjl = myJoint.swing2Limit;
			sjl.limit=20;
			myJoint.swing2Limit=sjl;
			sjl = myParentJoint.swing2Limit;
			sjl.limit=60;
			myParentJoint.swing2Limit=sjl;
				myRigidbody.AddTorque(transform.up * Time.deltaTime*rotSpeed);
				myParentRigidbody.AddTorque(transform.up * Time.deltaTime*rotSpeed);
				riderAnim.animString="Look Back";
				return;
				
			}
		}
		// Swing limits shrink by 50 degrees per second. At a deltaTime of 0.02, a head limit of 20
		// drops by 1 per frame. When the next step would reach 0, both limits are set to 0, so the
		// parent's 60 is cut from 41 straight to 0.
		if(myJoint.swing2Limit.limit-Time.deltaTime*50>0)
		{
			float headSwing = myJoint.swing2Limit.limit-Time.deltaTime*50;
			SoftJointLimit sjl = myJoint.swing2Limit;
			sjl.limit=headSwing;
			myJoint.swing2Limit=sjl;
			float parentSwing = myParentJoint.swing2Limit.limit-Time.deltaTime*50;
			sjl = myParentJoint.swing2Limit;
			sjl.limit=parentSwing;
			myParentJoint.swing2Limit=sjl;
		}
		else
		{
			SoftJointLimit sjl = myJoint.swing2Limit;
			sjl.limit=0;
			myJoint.swing2Limit=sjl;
			
			 sjl = myParentJoint.swing2Limit;
			sjl.limit=0;
			myParentJoint.swing2Limit=sjl;
		}
		riderAnim.animString="Riding";
	}
}
