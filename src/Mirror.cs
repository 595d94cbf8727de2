/*
 * Each frame, puts this object at the original transform's pose reflected in the horizontal plane
 * y = 0.
 */
using UnityEngine;

public class Mirror : MonoBehaviour
{
	private void Update()
	{
		transform.position = new Vector3(original.position.x, -original.position.y, original.position.z);
		// Negating y and w gives the same rotation as (-x, y, -z, w), which is the mirrored
		// orientation.
		transform.rotation = new Quaternion(original.rotation.x, original.rotation.y * -1f, original.rotation.z, original.rotation.w * -1f);
	}

	public Transform original;
}
