/*
 * Manages a rider's helmet, which can slide off and fly free after the rider stays upside down in
 * the air. Start reads the per-player GUISettingss.helmet entry to decide whether the helmet is
 * worn. A worn helmet enlarges the head's sphere collider and tells the head's PilotCollision and
 * the RiderAnimControl. Otherwise the helmet object is switched off. In Update, while the rider is
 * inverted (z rotation between 175 and 185), both wheels are off the ground and the game mode is
 * below 2, the helmet rises in steps. After more than a second it detaches onto the separate
 * colliders body.
 */
using UnityEngine;
[System.Serializable]
public class Helmet : MonoBehaviour
{
	bool helmetOn=false;
	bool releaseHelmet=false;
	int invertCount=0;
	float invertTIme;
	Transform motoRoot;
	public GameObject colliders;
	bool crashed=false;
	
	Rigidbody headrb;
	SphereCollider headsc;
	PilotCollision headpc;
	Moto2 motom2;
	RiderAnimControl raiderAnim;
	int playerNumber;
	float orgHeadSize;
	GameObject ponytail;

	float offHelm=0f;
	// Use this for initialization
	public virtual void Start ()
	{
		helmetOn=false;
		releaseHelmet=false;
		invertCount=0;
		motoRoot = transform.root;
		crashed=false;
		headrb=(Rigidbody)transform.parent.GetComponent(typeof(Rigidbody));
		headsc = (SphereCollider)transform.parent.GetComponent(typeof(SphereCollider));
		// The head's original radius is kept so it can be restored when the helmet comes off; a
		// worn helmet sets it to 0.14.
		if(headsc)orgHeadSize=headsc.radius;
		headpc=(PilotCollision)transform.parent.GetComponent(typeof(PilotCollision));
		offHelm=0f;
		try{
			ponytail=transform.parent.Find("Ponytail").gameObject;
		}
		catch(System.Exception){
			
		}
		// With a ponytail child present, every helmet height set in Update is raised by 0.02.
		if(ponytail){
			offHelm=0.02f;
		}
		// Roots named with "Ghost" stop here, so helmetOn stays false, the object stays active,
		// and no player number or animation link is set.
		if(transform.root.gameObject.name.Contains("Ghost"))
		{
			return;
		}
		try{
			raiderAnim=(RiderAnimControl)headpc.root.GetComponent(typeof(RiderAnimControl));
		}
		catch{
		}
		
		
		// Player 2 is chosen when the root's name contains "2"; the matching GUISettingss.helmet
		// entry above zero turns the helmet on.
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
		if(helmetOn)
		{
			if(headpc)headpc.helmetOn=true;
			if(headpc)headsc.radius=0.14f;
		}
		else{
			if(headpc)headpc.helmetOn=false;
			gameObject.SetActive(false);
		}
		motom2=(Moto2)motoRoot.GetComponent(typeof(Moto2));
		if(raiderAnim)raiderAnim.helmetOn=helmetOn;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(!crashed)
		{
			// Leaving the moto hierarchy while worn marks the helmet as crashed, which stops both
			// helmet blocks below.
			if(motoRoot && this.transform.root!=motoRoot)
			{
				if(helmetOn)crashed=true;
			}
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
		if(helmetOn && !crashed)
		{
			if(transform.rotation.eulerAngles.z>175 && transform.rotation.eulerAngles.z<185 && inAir && GUISettingss.gameMode<2)
			{
				invertCount++;
				// invertCount rises each frame the rider stays inverted and airborne. On frames 1,
				// 2 and 3 the helmet is lifted to 0.05, 0.1 and 0.15, or to 0.07, 0.12 and 0.17
				// with a ponytail. From frame 4 on, it is released once more than one second has
				// passed since frame 1.
				if(invertCount==1)
				{
					invertTIme=Time.time;
					transform.localPosition = new Vector3(transform.localPosition.x,0.05f+offHelm,transform.localPosition.z);
				}
				if(invertCount==2)
				{
					transform.localPosition = new Vector3(transform.localPosition.x,0.1f+offHelm,transform.localPosition.z);
				}
				if(invertCount==3)
				{
					transform.localPosition = new Vector3(transform.localPosition.x,0.15f+offHelm,transform.localPosition.z);
				}
				if(invertCount>3)
				{
					if(Time.time-invertTIme>1f)
					{
						releaseHelmet=true;
					}
				}
			}
			else
			{
				// Any frame that is not inverted and airborne resets the count and the timer, and
				// reseats the helmet unless a release is already pending.
				invertCount=0;
				
				if(!releaseHelmet)
				{
					transform.localPosition = new Vector3(transform.localPosition.x,0f+offHelm,transform.localPosition.z);
				}
				invertTIme=Time.time;
			}
		}
		if(helmetOn && !crashed)
		{
			if(releaseHelmet)
			{
				if(ponytail)ponytail.SetActive(true);
				helmetOn=false;
				raiderAnim.helmetOn=helmetOn;
				headpc.helmetOn=false;
				transform.localPosition= new Vector3(  transform.localPosition.x , transform.localPosition.y+0.2f, transform.localPosition.z);
				
				// The helmet is unparented and the colliders object is detached too. The helmet is
				// then parented to that object, so it follows this free body, which starts with
				// the head's linear and angular velocity.
				transform.parent=null;
				colliders.SetActive(true);
				Rigidbody rb = (Rigidbody)colliders.GetComponent(typeof(Rigidbody));
				rb.linearVelocity=headrb.linearVelocity;
				rb.angularVelocity=headrb.angularVelocity;
				headsc.radius=orgHeadSize;
				colliders.transform.parent=null;
				transform.parent=colliders.transform;
				colliders.layer=11;
			}
		}
		// The colliders object no longer sits under the moto, so it is destroyed separately once
		// the root is gone.
		if(!motoRoot)
		{
			Destroy(colliders);
		}
	}
}
