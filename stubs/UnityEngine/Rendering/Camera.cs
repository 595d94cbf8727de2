// Stand-in of the Unity engine: Camera (settings, and real screen/viewport/world conversions from its transform).
using System;
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

	public class Camera : Behaviour
	{
		float? aspectSet;

		// The first enabled camera on an object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				GameObject[] tagged = GameObject.FindGameObjectsWithTag("MainCamera");
				if (tagged == null) return null;
				foreach (GameObject go in tagged)
				{
					Camera c = go != null ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		public RenderTexture targetTexture { get; set; }
		// Viewport rectangle, 0..1 of the screen.
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect
		{
			get
			{
				float sw = targetTexture != null ? targetTexture.width : Screen.width, sh = targetTexture != null ? targetTexture.height : Screen.height;
				Rect r = rect;
				return new Rect(r.x * sw, r.y * sh, r.width * sw, r.height * sh);
			}
		}
		public int pixelWidth => (int)pixelRect.width;
		public int pixelHeight => (int)pixelRect.height;
		public float aspect
		{
			get { if (aspectSet.HasValue) return aspectSet.Value; Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; }
			set => aspectSet = value;
		}
		public void ResetAspect() { aspectSet = null; }

		// Nothing is drawn.
		public void Render() { }
		/// <summary>
		/// This stub returns true for any non-null cubemap and never draws into it, ignoring
		/// faceMask. Unity renders the chosen faces and returns false when it cannot.
		/// </summary>
		public bool RenderToCubemap(RenderTexture cubemap, int faceMask) => cubemap != null;

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = ToCamera(position);
			float hh = HalfHeight(c.z), hw = hh * aspect;
			return new Vector3(0.5f + 0.5f * c.x / hw, 0.5f + 0.5f * c.y / hh, c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfHeight(position.z), hw = hh * aspect;
			return FromCamera(new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
		}

		// The ray starts on the near plane.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 start = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? Rotation * Vector3.forward : (start - Position).normalized;
			return new Ray(start, dir);
		}

		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

		Vector3 Position => transform != null ? transform.position : Vector3.zero;
		Quaternion Rotation => transform != null ? transform.rotation : Quaternion.identity;
		Vector3 ToCamera(Vector3 world) => Quaternion.Inverse(Rotation) * (world - Position);
		Vector3 FromCamera(Vector3 local) => Position + Rotation * local;
		// Half the visible height at the given depth.
		float HalfHeight(float z) => orthographic ? orthographicSize : Math.Abs(z) < 1e-20f ? 1e-20f : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
	}
}
