/*
 * Loops the "Idle" animation at animSpeed as soon as the object starts.
 */
using UnityEngine;

[System.Serializable]
public class MotoSelector : MonoBehaviour {

	public float animSpeed;

	public virtual void Start(){
		GetComponent<Animation>().wrapMode = WrapMode.Loop;
		GetComponent<Animation>()["Idle"].speed = animSpeed;
		GetComponent<Animation>().Play();
	}
}
