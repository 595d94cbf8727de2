// Stand-in of the Unity engine: physics, the rigidbody (keeps state; forces change its velocities by the ForceMode rules).
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

	public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

	public class Rigidbody : Component
	{
		float _mass = 1f;
		bool sleeping;

		public Vector3 linearVelocity { get; set; }
		public Vector3 velocity { get => linearVelocity; set => linearVelocity = value; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get => _mass; set => _mass = Mathf.Max(value, 1e-7f); }
		public float linearDamping { get; set; }
		public float angularDamping { get; set; } = 0.05f;
		public Vector3 centerOfMass { get; set; }
		public Vector3 worldCenterOfMass => transform != null ? transform.TransformPoint(centerOfMass) : centerOfMass;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float maxAngularVelocity { get; set; } = 50f;
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }

		public Vector3 position
		{
			get => transform != null ? transform.position : Vector3.zero;
			set { if (transform != null) transform.position = value; }
		}

		public Quaternion rotation
		{
			get => transform != null ? transform.rotation : Quaternion.identity;
			set { if (transform != null) transform.rotation = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			sleeping = false;
			// Unity gathers forces and changes the velocity at the next physics step. This stub
			// changes linearVelocity at once by one fixed step's worth, so a read right after the
			// call already shows it; for example, force 10 on mass 2 with fixedDeltaTime 0.02 adds
			// 0.1.
			linearVelocity = linearVelocity + Freeze(Change(force, mode), 0);
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			AddForce(transform != null ? transform.TransformDirection(force) : force, mode);
		}

		// Torque changes angularVelocity by the same rules, with mass standing in for the inertia.
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			sleeping = false;
			Vector3 w = angularVelocity + Freeze(Change(torque, mode), 3);
			float max = maxAngularVelocity;
			if (w.magnitude > max) w = w.normalized * max;
			angularVelocity = w;
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			AddTorque(transform != null ? transform.TransformDirection(torque) : torque, mode);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}

		// Force away from the centre (lowered by upwardsModifier), fading linearly to 0 at the radius; radius 0 means no fade.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 centre = worldCenterOfMass;
			float dist = (centre - explosionPosition).magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float fade = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Vector3 dir = centre - (explosionPosition - Vector3.up * upwardsModifier);
			dir = dir.sqrMagnitude > 0f ? dir.normalized : Vector3.up;
			AddForce(dir * (explosionForce * fade), mode);
		}

		public void Sleep() { sleeping = true; linearVelocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() => sleeping;

		Vector3 Change(Vector3 v, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return v * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
				case ForceMode.Impulse: return v / mass;
				default: return v;
			}
		}

		// Zeroes the world-axis components of a change that the constraints freeze (shift 0: position, 3: rotation).
		Vector3 Freeze(Vector3 v, int shift)
		{
			int c = (int)constraints >> shift;
			if ((c & 2) != 0) v.x = 0f;
			if ((c & 4) != 0) v.y = 0f;
			if ((c & 8) != 0) v.z = 0f;
			return v;
		}
	}
}
