/*
 * Plays terrainSound at FX volume with a random pitch between 0.7 and 0.85 whenever a colliding
 * object's name contains Wheel.
 */
using UnityEngine;
using System;

[Serializable]
public class TerrainSound : MonoBehaviour {
	public AudioClip terrainSound;

	public virtual void  OnCollisionEnter ( Collision collision  ){
		if (collision.gameObject.name.IndexOf("Wheel") != -1) {
			GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.7f, 0.85f);
		 	GetComponent<AudioSource>().PlayOneShot(terrainSound, GUISettingss.volumeFX);
		}
	}
}
