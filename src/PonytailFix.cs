/*
 * On its first LateUpdate, detaches the ponytail and moves it and all children to layer 22,
 * without interpolation and with discrete collision. It then copies toFollow's world pose every
 * frame and destroys itself once toFollow is gone.
 */
using UnityEngine;

[System.Serializable]
public class PonytailFix : MonoBehaviour {
	public Transform toFollow;
	public virtual void LateUpdate () {
		if(transform.parent)
		{
			transform.parent=null;
			SetLayerRecursively (gameObject, 22);
		}
		if(!toFollow){
			Destroy(gameObject);
			return;
		}
		transform.position = toFollow.position;
		transform.rotation = toFollow.rotation;
	}
	public virtual void SetLayerRecursively(GameObject obj, int newLayer)
	{
		obj.layer = newLayer;
		Rigidbody rg=obj.GetComponent<Rigidbody>();
		if(rg!=null)
		{
			rg.interpolation=RigidbodyInterpolation.None;
			rg.collisionDetectionMode=CollisionDetectionMode.Discrete;
		}
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}
}
