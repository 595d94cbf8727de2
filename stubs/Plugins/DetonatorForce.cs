// Small replacement of outside code: the push of an explosion on the rigidbodies within its radius.
using System.Collections.Generic;
using UnityEngine;

public class DetonatorForce : MonoBehaviour
{
	public float power = 1000f;

	public float radius = 10f;

	// Lift of the push, as in Rigidbody.AddExplosionForce.
	public float upwardsModifier;

	public bool exploded;

	public float explodedTime;

	// Bodies pushed by the last Explode.
	public int pushedCount;

	public void Explode()
	{
		exploded = true;
		explodedTime = Time.time;
		pushedCount = Push(transform.position, radius, power, upwardsModifier);
	}

	// Pushes each rigidbody that owns a collider within the radius once; returns how many were pushed.
	public static int Push(Vector3 center, float radius, float power, float upwardsModifier)
	{
		Collider[] colliders = Physics.OverlapSphere(center, radius);
		HashSet<Rigidbody> pushed = new HashSet<Rigidbody>();
		if (colliders == null)
		{
			return 0;
		}
		foreach (Collider collider in colliders)
		{
			if (collider == null)
			{
				continue;
			}
			Rigidbody body = null;
			for (Transform t = collider.transform; t != null && body == null; t = t.parent)
			{
				body = t.GetComponent<Rigidbody>();
			}
			if (body != null && pushed.Add(body))
			{
				body.AddExplosionForce(power, center, radius, upwardsModifier);
			}
		}
		return pushed.Count;
	}
}
