/*
 * Drifts the object left at 20 units per second along x and jumps it to x = 25000 once it passes
 * -25000.
 */
using UnityEngine;

[System.Serializable]

public class CloudAnimator : MonoBehaviour 
{
	private float vel=-20f;
	
	public virtual void  Update ()
	{
		// clouds animation
		transform.position =new Vector3( transform.position.x+Time.deltaTime*vel , transform.position.y , transform.position.z);
		if (transform.position.x<-25000f) transform.position =new Vector3( 25000f , transform.position.y , transform.position.z);
	}
	
}
