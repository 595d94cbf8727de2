/*
 * Makes this object track the OVRCamera transform in VR: in Game its x and y follow OVRCamera
 * every frame and z stays at -60. Outside VR it destroys itself, and in Editor it switches its
 * mesh material to editorMat.
 */
using UnityEngine;

[System.Serializable]
public class FollowVRCamera : MonoBehaviour
{

	public Transform OVRCamera;
	public Material editorMat;

	public virtual void Start()
	{
		// Destroy takes effect at the end of the frame, so the Editor check below still runs.
		if(!GUISettingss.vr) Destroy (gameObject);
		if (Application.loadedLevelName == "Editor") 
		{
			GetComponent<MeshRenderer> ().material = editorMat;
		}
	}

	public virtual void Update()
	{
		if (Application.loadedLevelName == "Game") 
		{
			Vector3 temp1 = transform.position;
			temp1.x = OVRCamera.position.x;
			transform.position = temp1;

			Vector3 temp2 = transform.position;
			temp2.y = OVRCamera.position.y;
			transform.position = temp2;

			Vector3 temp3 = transform.position;
			temp3.z = -60f;
			transform.position = temp3;
		}
	}
}
