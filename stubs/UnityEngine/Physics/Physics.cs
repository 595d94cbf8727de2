// Stand-in of the Unity engine: physics queries (raycasts and overlaps answered from the live colliders) and settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;

		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				if (body != null) return body.transform;
				return collider != null ? collider.transform : null;
			}
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static bool queriesHitTriggers = true;

		static readonly HashSet<int> ignoredLayerPairs = new HashSet<int>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignoredLayerPairs.Add(LayerPair(layer1, layer2)); }
			else { ignoredLayerPairs.Remove(LayerPair(layer1, layer2)); }
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayerPairs.Contains(LayerPair(layer1, layer2));

		static int LayerPair(int a, int b) => Math.Min(a, b) * 32 + Math.Max(a, b);

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		// Nearest collider hit along the ray within maxDistance among the active colliders on the mask's layers.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			hitInfo = new RaycastHit();
			if (direction.sqrMagnitude == 0f) return false;
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Collider c in Live(layerMask, queryTriggerInteraction))
			{
				if (!c.Intersect(origin, dir, maxDistance, out float distance, out Vector3 normal)) continue;
				if (found && distance >= hitInfo.distance) continue;
				hitInfo = new RaycastHit { point = origin + dir * distance, normal = normal, distance = distance, collider = c };
				found = true;
			}
			return found;
		}

		// Colliders whose world bounds come within radius of position.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Live(layerMask, queryTriggerInteraction))
			{
				// The distance is measured to the collider's world axis-aligned box. A sphere near
				// the corner of another sphere's box counts as touching it, where Unity tests the
				// real shape and would not.
				c.WorldBox(out Vector3 min, out Vector3 max);
				float d2 = 0f;
				for (int axis = 0; axis < 3; axis++)
				{
					float p = position[axis];
					float gap = p < min[axis] ? min[axis] - p : (p > max[axis] ? p - max[axis] : 0f);
					d2 += gap * gap;
				}
				if (d2 <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		// Registered colliders that are alive, in the scene (not prefab assets), enabled, active and on the mask's layers.
		static List<Collider> Live(int layerMask, QueryTriggerInteraction query)
		{
			Collider.all.RemoveAll(c => c == null);
			bool triggers = query == QueryTriggerInteraction.Collide || (query == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			List<Collider> live = new List<Collider>();
			foreach (Collider c in Collider.all)
			{
				GameObject go = c.gameObject;
				if (go == null || !go.inScene || !c.enabled || !go.activeInHierarchy) continue;
				if ((layerMask & (1 << go.layer)) == 0) continue;
				if (c.isTrigger && !triggers) continue;
				live.Add(c);
			}
			return live;
		}
	}
}
