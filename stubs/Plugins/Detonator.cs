// Small replacement of outside code: an explosion effect; Explode pushes the rigidbodies in range and keeps the effect as state.
using UnityEngine;

public class Detonator : MonoBehaviour
{
	// Radius of the explosion, used for the push when the object has no DetonatorForce.
	public float size = 10f;

	// How long the effect lasts after Explode.
	public float duration = 3f;

	// Push given by the explosion itself when the object has no DetonatorForce.
	public float defaultPower = 1000f;

	public bool exploded;

	public float explodedTime;

	public int explodeCount;

	// Whether the effect of the last Explode is still showing.
	public bool isPlaying
	{
		get { return exploded && Time.time - explodedTime < duration; }
	}

	public void Explode()
	{
		exploded = true;
		explodedTime = Time.time;
		explodeCount++;
		DetonatorForce[] forces = GetComponents<DetonatorForce>();
		if (forces != null && forces.Length > 0)
		{
			foreach (DetonatorForce force in forces)
			{
				force.Explode();
			}
		}
		else
		{
			DetonatorForce.Push(transform.position, size, defaultPower, 0f);
		}
	}
}
