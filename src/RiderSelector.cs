/*
 * Loops the Idle animation on this object's Animation component at the speed set in animSpeed.
 */
using UnityEngine;


[System.Serializable]
public class RiderSelector : MonoBehaviour {


    public float animSpeed;
	
	
	public virtual void  Start (){
		GetComponent<Animation>().wrapMode = WrapMode.Loop;
		GetComponent<Animation>()["Idle"].speed = animSpeed;
		GetComponent<Animation>().Play();
	}
}
