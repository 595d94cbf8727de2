// Stand-in of the Unity engine: the mouse events (OnMouseDown/Drag/Up/Enter/Over/Exit) that the player loop sends once per frame, before Update, to the object under the host's pointer.
namespace UnityEngine
{
	internal static class MouseEvents
	{
		static GameObject s_lastHit, s_downHit;

		// As Unity: Down to the object under the pointer when button 0 goes down; Drag to it while the button is held and Up when it is
		// released, wherever the pointer is then; Enter/Over/Exit as the object under the pointer changes.
		internal static void Send()
		{
			GameObject hit = HitObject();
			if (Input.GetMouseButtonDown(0))
			{
				if (hit != null) { s_downHit = hit; hit.Deliver("OnMouseDown", null); }
			}
			else if (!Input.GetMouseButton(0))
			{
				if (s_downHit != null)
				{
					GameObject down = s_downHit;
					s_downHit = null;
					down.Deliver("OnMouseUp", null);
				}
			}
			else if (s_downHit != null) s_downHit.Deliver("OnMouseDrag", null);

			if (hit == s_lastHit) { if (hit != null) hit.Deliver("OnMouseOver", null); }
			else
			{
				if (s_lastHit != null) s_lastHit.Deliver("OnMouseExit", null);
				if (hit != null) { hit.Deliver("OnMouseEnter", null); hit.Deliver("OnMouseOver", null); }
			}
			s_lastHit = hit;
		}

		// The nearest collider on the ray from the main camera through the pointer, up to the far plane, on the layers the camera
		// renders; the event goes to its rigidbody's object, else to the collider's.
		static GameObject HitObject()
		{
			Camera camera = Camera.main;
			Vector3 mouse = Input.mousePosition;
			if (camera == null || !camera.pixelRect.Contains(mouse)) return null;
			Ray ray = camera.ScreenPointToRay(mouse);
			float dirZ = ray.direction.z;
			float distance = System.Math.Abs(dirZ) < 1e-6f ? float.PositiveInfinity : System.Math.Abs((camera.farClipPlane - camera.nearClipPlane) / dirZ);
			if (!Physics.Raycast(ray, out RaycastHit hit, distance, camera.cullingMask & Physics.DefaultRaycastLayers)) return null;
			return hit.transform.gameObject;
		}
	}
}
