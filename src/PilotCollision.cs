/*
 * Decides when the rider counts as crashed, from each body part that carries this component. A
 * crash is recorded by setting wasPilotTouched and isCrashed on the root's RiderAnimControl.
 * Colliders under Start2 or End2 parents, or objects on layers 10 and 12, crash the rider at once.
 * Other hits on a different layer compare momentum against a threshold. The momentum is the larger
 * mass times the relative speed. Update also flags a torso rollover and moves crashed parts to
 * layer 11. It clamps every part inside a fixed world box.
 */
using UnityEngine;

[System.Serializable]
public class PilotCollision : MonoBehaviour {
	
	public GameObject root;
	GameObject head;
	
	public float maxMommentum;
	RiderAnimControl animcontrol;
	
	RiderSound headsound;
	
	
	Rigidbody myRigidbody;
	private bool isInGame;
	
	Transform myTransform;
	
	bool imTorso;
	RiderAnimControl raiderAnim;
	public bool helmetOn;
	// Use this for initialization
	public virtual void Start () {
		// Only a part whose name contains "Spine" acts as the torso for the rollover check in
		// Update.
		imTorso=gameObject.name.Contains("Spine");
		myTransform=transform;
		head=root.transform.Find("Hips/Spine/Chest/Neck/Head").gameObject;
		raiderAnim=(RiderAnimControl)root.GetComponent(typeof(RiderAnimControl));
		animcontrol=(RiderAnimControl)root.GetComponent(typeof(RiderAnimControl));
		headsound=(RiderSound)head.GetComponent(typeof(RiderSound));
		// The inspector threshold is doubled once here; every later comparison uses the doubled
		// value.
		maxMommentum*=2;
		
		
		myRigidbody = GetComponent<Rigidbody>();
		isInGame = Application.loadedLevelName.Equals("Game");
		if (isInGame) {
			Recorder.Instance.RegisterRecordedObject(myTransform, this.GetType().ToString(), true, true);
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		//detecta que piloto est por fuera de la bici
		if(animcontrol.isCrashed && imTorso)
		{
			// Once crashed, a torso pitched beyond 70 degrees locally sets the crash flags again.
			if(myTransform.localRotation.eulerAngles.x>70)
			{
				animcontrol.wasPilotTouched=true;
				animcontrol.isCrashed=true;
			}
		}
		if(raiderAnim.playerNumber==1 && GUISettingss.isPilotCrashed || raiderAnim.playerNumber==2 && GUISettingss.isPilot2Crashed)
		{
			if(gameObject.layer!=11 && GUISettingss.gameMode<2)
				gameObject.layer=11;
		}
		
		// Parts are held inside x in [-2550, 2550] and y in [-1500, 3000], with velocity zeroed at
		// the limit.
		if(myTransform.position.y>3000)
		{	myTransform.GetComponent<Rigidbody>().linearVelocity=Vector3.zero;
			myTransform.position = new Vector3(myTransform.position.x, 3000f, myTransform.position.z);
		}
		
		if(myTransform.position.y<-1500)
		{	myTransform.GetComponent<Rigidbody>().linearVelocity=Vector3.zero;
			myTransform.position = new Vector3(myTransform.position.x, -1500f, myTransform.position.z);
		}
		
		if(myTransform.position.x<-2550)
		{	myTransform.GetComponent<Rigidbody>().linearVelocity=Vector3.zero;
			myTransform.position = new Vector3(-2550f, myTransform.position.y, myTransform.position.z);
		}
		
		if(myTransform.position.x>2550)
		{	myTransform.GetComponent<Rigidbody>().linearVelocity=Vector3.zero;
			myTransform.position = new Vector3(2550f, myTransform.position.y, myTransform.position.z);
		}
		
	}
	
	
	public virtual void OnCollisionEnter (Collision collision) {
		
			// Collisions during a replay are ignored.
			if(GUISettingss.isOnReplay)
			{
			return;
			}
		if(collision.gameObject.name.Contains("Collider") && collision.transform.parent!=null && (collision.transform.parent.name.Contains("Start2")  || collision.transform.parent.name.Contains("End2")))
		{
				if(!animcontrol.isCrashed)
				{
					Debug.Log(collision.gameObject.name+" Crash 1");
				animcontrol.wasPilotTouched=true;
				animcontrol.isCrashed=true;
				}
		}
		else if((collision.gameObject.layer==10 || collision.gameObject.layer==12))
		{
			if(!animcontrol.isCrashed)
			{
				Debug.Log(collision.gameObject.name+" Crash 2");
				animcontrol.wasPilotTouched=true;
				animcontrol.isCrashed=true;
			}
		}
		else if(collision.gameObject.layer!=gameObject.layer)
		{
			// Layer 11 objects under a parent whose name contains "Mina" are skipped entirely.
			if(collision.gameObject.layer==11 && collision.gameObject.transform.parent!=null && collision.gameObject.transform.parent.name.IndexOf("Mina")!=-1)
			{
				return;
			}
			
			// Without a rigidbody on the other side, mass2 stays 0, so the part's own mass is
			// used; ladders and obstacles always count as 50.
			float mass1=GetComponent<Rigidbody>().mass;
			float mass2=0;
			if(collision.rigidbody!=null)
			{
			 	mass2=collision.rigidbody.mass;
			}
			
			
			if(collision.gameObject.name.Contains("Ladder") || collision.gameObject.name.Contains("Obstacle") )
			{
				mass2=50;
			}

			// Example: maxMommentum 10 becomes 20 in Start. A helmeted Head raises that to 120,
			// and a ladder lowers it to 120 × 0.4 = 48. Hitting the ladder at 3 m/s with mass 50
			// gives 150, which crashes.
			float crashVelocity=Mathf.Max(mass1,mass2)*collision.relativeVelocity.magnitude;
			float refMax=maxMommentum;
			if(name=="Head" && helmetOn)
			{
				refMax=maxMommentum*6;
			}
			if(collision.gameObject.name.Contains("Plank") || collision.gameObject.name.Contains("Ladder")  || collision.gameObject.name.Contains("Obstacle"))refMax=refMax*0.4f;
			if(!animcontrol.isCrashed && crashVelocity>refMax)
			{
				Debug.Log(collision.gameObject.name+" Crash 3");
				animcontrol.wasPilotTouched=true;
				animcontrol.isCrashed=true;
			}
		}
		// The pain sound plays on every such collision while crashed, not just the first.
		if(animcontrol!=null && animcontrol.isCrashed && collision.gameObject.layer!=gameObject.layer)
		{
			headsound.PlayPainSound();
		}
	}
	
	
	/// <summary>
	/// Also sets isSuicide, but only if no crash was already recorded.
	/// </summary>
	public virtual void DieFromGas()
	{
		if(!animcontrol.isCrashed)
		{
			animcontrol.wasPilotTouched=true;
			animcontrol.isCrashed=true;
			animcontrol.isSuicide=true;
		}
	}
}
