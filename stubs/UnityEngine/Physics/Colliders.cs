// Stand-in of the Unity engine: physics, colliders and physics materials (shapes kept as state; world bounds from the transform).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PhysicsMaterialCombine { Average = 0, Minimum = 2, Multiply = 1, Maximum = 3 }

	public class PhysicsMaterial : Object
	{
		public PhysicsMaterial() { }
		public PhysicsMaterial(string name) { this.name = name; }
		public float dynamicFriction { get; set; } = 0.6f;
		public float staticFriction { get; set; } = 0.6f;
		public float bounciness { get; set; }
		public PhysicsMaterialCombine frictionCombine { get; set; }
		public PhysicsMaterialCombine bounceCombine { get; set; }
	}

	public class Collider : Component
	{
		// Every collider made registers here; Physics queries walk this list and drop destroyed ones.
		internal static readonly List<Collider> all = new List<Collider>();

		public Collider() { all.Add(this); }

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicsMaterial sharedMaterial { get; set; }
		/// <summary>
		/// Unlike Unity, where reading material gives this collider its own copy of a shared
		/// material, this stub returns and sets sharedMaterial itself, so a change made through
		/// material reaches every collider sharing it.
		/// </summary>
		public PhysicsMaterial material { get => sharedMaterial; set => sharedMaterial = value; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				// This stub computes the bounds even for a disabled collider or an inactive
				// object, where Unity gives an empty box.
				WorldBox(out Vector3 min, out Vector3 max);
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// The shape as a box in local space; the base collider has none.
		internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.zero; }

		// World axis-aligned box around the shape, from the transform's position, rotation and scale.
		internal virtual void WorldBox(out Vector3 min, out Vector3 max)
		{
			LocalBox(out Vector3 c, out Vector3 s);
			Vector3 h = s * 0.5f;
			min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
				Grow(ref min, ref max, transform != null ? transform.TransformPoint(corner) : corner);
			}
		}

		internal static void Grow(ref Vector3 min, ref Vector3 max, Vector3 p)
		{
			min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
			max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
		}

		// Nearest hit of the ray within maxDistance; a ray starting inside the shape does not hit it (as in Unity).
		internal virtual bool Intersect(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
		{
			// Every shape except a non-convex mesh is hit here as its world axis-aligned box. A
			// ray can therefore strike the corners of a sphere's, capsule's or rotated box's
			// bounds, or a convex mesh's bounds, where Unity tests the true shape or convex hull.
			WorldBox(out Vector3 min, out Vector3 max);
			distance = 0f;
			normal = Vector3.zero;
			float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = origin[axis], d = dir[axis], lo = min[axis], hi = max[axis];
				if (Math.Abs(d) < 1e-12f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				Vector3 n = Vector3.zero;
				n[axis] = d > 0f ? -1f : 1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > tEnter) { tEnter = t1; normal = n; }
				if (t2 < tExit) tExit = t2;
				if (tEnter > tExit) return false;
			}
			if (tEnter < 0f || tEnter > maxDistance) return false;
			distance = tEnter;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override void LocalBox(out Vector3 center, out Vector3 size) { center = this.center; size = this.size; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 c = center, s = Vector3.one;
			if (transform != null) { c = transform.TransformPoint(center); s = transform.lossyScale; }
			float r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 e = new Vector3(r, r, r);
			min = c - e;
			max = c + e;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;

		internal override void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = this.center;
			float d = radius * 2f;
			size = new Vector3(d, d, d);
			size[direction] = Math.Max(height, d);
		}
	}

	public class MeshCollider : Collider
	{
		Mesh mesh;

		// Unset, it takes the mesh of the object's MeshFilter, as Unity does when the collider is added.
		public Mesh sharedMesh
		{
			get
			{
				if (mesh == null && gameObject != null)
				{
					MeshFilter filter = gameObject.GetComponent<MeshFilter>();
					if (filter != null) return filter.sharedMesh;
				}
				return mesh;
			}
			set => mesh = value;
		}

		public bool convex { get; set; }

		Vector3[] WorldVertices()
		{
			Mesh m = sharedMesh;
			Vector3[] v = m != null ? m.vertices : null;
			if (v == null) return new Vector3[0];
			Vector3[] w = new Vector3[v.Length];
			for (int i = 0; i < v.Length; i++) w[i] = transform != null ? transform.TransformPoint(v[i]) : v[i];
			return w;
		}

		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3[] w = WorldVertices();
			if (w.Length == 0)
			{
				Vector3 p = transform != null ? transform.position : Vector3.zero;
				min = p;
				max = p;
				return;
			}
			min = w[0];
			max = w[0];
			foreach (Vector3 p in w) Grow(ref min, ref max, p);
		}

		// A non-convex mesh answers from its front-facing triangles; a convex one from its bounds.
		internal override bool Intersect(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
		{
			Mesh m = sharedMesh;
			int[] tris = m != null ? m.triangles : null;
			if (convex || tris == null || tris.Length < 3) return base.Intersect(origin, dir, maxDistance, out distance, out normal);
			Vector3[] w = WorldVertices();
			distance = float.PositiveInfinity;
			normal = Vector3.zero;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 a = w[tris[i]], b = w[tris[i + 1]], c = w[tris[i + 2]];
				Vector3 e1 = b - a, e2 = c - a;
				Vector3 n = Vector3.Cross(e1, e2);
				if (Vector3.Dot(n, dir) >= 0f) continue;
				Vector3 p = Vector3.Cross(dir, e2);
				float det = Vector3.Dot(e1, p);
				if (Math.Abs(det) < 1e-12f) continue;
				float inv = 1f / det;
				Vector3 s = origin - a;
				float u = Vector3.Dot(s, p) * inv;
				if (u < 0f || u > 1f) continue;
				Vector3 q = Vector3.Cross(s, e1);
				float v = Vector3.Dot(dir, q) * inv;
				if (v < 0f || u + v > 1f) continue;
				float t = Vector3.Dot(e2, q) * inv;
				if (t < 0f || t > maxDistance || t >= distance) continue;
				distance = t;
				normal = n.normalized;
			}
			return !float.IsPositiveInfinity(distance);
		}
	}
}
