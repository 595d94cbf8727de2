/*
 * Makes a bone copy the pose of the same-path bone in another rider hierarchy. Begin waits 0.5
 * seconds and builds the path from this object up to the first ancestor whose name contains
 * "Moto". It prefixes the path with "Moto(Clone)/" or "Moto2/" and renames RiderGH or RiderGH2 to
 * Rider or Rider2. LateUpdate then copies the target's pose.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class Replicator : MonoBehaviour
{
	
	Transform myTransform;
	Transform myTarget;
	Transform myRoot;
	string fullName;
	int myID;
	bool canBegin;
	bool isToRelease;
	bool killComponent=false;
	// Use this for initialization
	
	public virtual void Start () {
		killComponent=false;
		myTransform=this.transform;
		StartCoroutine(Begin());
	}
	
	
	public virtual IEnumerator Begin () {
		yield return new WaitForSeconds(0.5f);
		
		fullName="";
		Transform fill=this.transform;
		while(!fill.name.Contains("Moto"))
		{
			// Example: starting at Hips under RiderGH, the path becomes "RiderGH/Hips", then
			// "Moto(Clone)/Rider/Hips".
			fullName=fill.name+(fullName.Equals("")?fullName:"/"+fullName);
			fill=fill.parent;
		}
		myID=fill.name.Contains("2")?2:1;
		fill=null;
		if(myID==1)
		{
			fullName="Moto(Clone)/"+fullName;
			fullName=fullName.Replace ("RiderGH", "Rider");
		}
		else{
			fullName="Moto2/"+fullName;
			fullName=fullName.Replace ("RiderGH2", "Rider2");
		}
		
		yield return null;
		if(gameObject.name.Equals("Hips"))
		{
			isToRelease=true;
		}
		// A bone not there yet (its rider fell at once) is looked up again in LateUpdate.
		if(GameObject.Find(fullName)!=null)
		{
			myTarget=GameObject.Find(fullName).transform;
		}
		myRoot=transform.root;
		canBegin=true;
	}
	public virtual void LateUpdate(){
		if(killComponent)
		{
			Destroy(this);
		}
		
		
		// An unresolved target is searched for again each frame; the frame it is found only stores
		// it.
		if(myTarget==null && GameObject.Find(fullName) != null)
		{
			myTarget=GameObject.Find(fullName).transform;
			return;
		}
		if(myTarget==null && GameObject.Find(fullName) == null)
		{
			return;
		}
		if(GUISettingss.isOnReplay)
		{
			if(myTarget!=null)
			{
				if(myTransform.parent!=null)
				{
					myTransform.parent=null;
				}
				myTransform.position=myTarget.position;
				myTransform.rotation=myTarget.rotation;
			}
			return;
		}
		if(!canBegin)
		{   
			return;
		}
		// Hips follows the target's world pose; other bones copy the local pose, so the chain
		// hangs from it.
		if(isToRelease)
		{
			myTransform.position=myTarget.position;
			myTransform.rotation=myTarget.rotation;
			return;
		}
		myTransform.localPosition = myTarget.localPosition;
		myTransform.localRotation = myTarget.localRotation;
	}
	
	
}
