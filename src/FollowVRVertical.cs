/*
 * In VR this object eases its height toward OVRCamera's every frame; outside VR it destroys
 * itself.
 */
using UnityEngine;

[System.Serializable]
public class FollowVRVertical : MonoBehaviour {

	public Transform OVRCamera;

	public virtual void Start () 
	{
		if(!GUISettingss.vr) Destroy (gameObject);
	}

	public virtual void Update () 
	{	
		if (OVRCamera) 
		{
			Vector3 temp1 = transform.position;
			// Example: at 60 fps t is about 0.00125, so a 10-unit gap closes by about 0.0125 units
			// this frame.
			temp1.y = Mathf.Lerp (transform.position.y, OVRCamera.position.y, Time.deltaTime * 0.075f);
			transform.position = temp1;
		}
	}
}
