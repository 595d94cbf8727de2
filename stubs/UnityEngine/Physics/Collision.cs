// Stand-in of the Unity engine: physics, collision data that a host builds to send OnCollision… messages.
using System;

namespace UnityEngine
{
	public struct ContactPoint
	{
		public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider, float separation = 0f)
		{
			this.point = point;
			this.normal = normal;
			this.thisCollider = thisCollider;
			this.otherCollider = otherCollider;
			this.separation = separation;
		}

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }
		public float separation { get; set; }
	}

	// The other side of a contact; gameObject and transform follow the other rigidbody, else its collider, unless set.
	public class Collision
	{
		GameObject _gameObject;
		Transform _transform;
		Rigidbody _rigidbody;
		bool rigidbodySet;

		public Collision() { }

		public Collision(Collider collider, Vector3 relativeVelocity, params ContactPoint[] contacts)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}

		public Collider collider { get; set; }
		public Vector3 relativeVelocity { get; set; }
		public Vector3 impulse { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public int contactCount => contacts != null ? contacts.Length : 0;
		public ContactPoint GetContact(int index) => contacts[index];

		public Rigidbody rigidbody
		{
			get => rigidbodySet ? _rigidbody : (collider != null ? collider.attachedRigidbody : null);
			// Unity has no setter here. In this stub, setting rigidbody, even to null, replaces
			// the body found through the collider.
			set { _rigidbody = value; rigidbodySet = true; }
		}

		public GameObject gameObject
		{
			get
			{
				if (_gameObject != null) return _gameObject;
				Rigidbody body = rigidbody;
				if (body != null) return body.gameObject;
				return collider != null ? collider.gameObject : null;
			}
			set => _gameObject = value;
		}

		public Transform transform
		{
			get
			{
				if (_transform != null) return _transform;
				Rigidbody body = rigidbody;
				if (body != null) return body.transform;
				return collider != null ? collider.transform : null;
			}
			set => _transform = value;
		}
	}
}
