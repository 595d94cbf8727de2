/*
 * Flickers a light each frame: a random intensity from 0.2 to 1.0, also applied as uniform scale.
 */
using UnityEngine;

[System.Serializable]
public class StrobeLight : MonoBehaviour {
	
	
	public virtual void Update () {
		
		float intensity = 0.2f+Random.Range(0f, 0.8f);		
		(GetComponent(typeof(Light)) as Light).intensity = intensity;
		transform.localScale = new Vector3(1f,1f,1f)*intensity;
	}
}
