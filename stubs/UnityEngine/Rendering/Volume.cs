// Stand-in of the Unity render pipeline packages: Volume, VolumeProfile, VolumeComponent, and the URP effects and renderer feature the scripts use.
using System;
using System.Collections.Generic;
namespace UnityEngine.Rendering
{
	public class VolumeComponent : ScriptableObject
	{
		public bool active = true;
	}

	public sealed class VolumeProfile : ScriptableObject
	{
		public List<VolumeComponent> components = new List<VolumeComponent>();

		public T Add<T>(bool overrides = false) where T : VolumeComponent
		{
			T c = (T)CreateInstance(typeof(T));
			c.name = typeof(T).Name;
			components.Add(c);
			return c;
		}

		// The profile's effect of that type, or false and null when it has none.
		public bool TryGet<T>(out T component) where T : VolumeComponent
		{
			foreach (VolumeComponent c in components)
				if (c is T t) { component = t; return true; }
			component = null;
			return false;
		}
	}

	public class Volume : MonoBehaviour
	{
		public bool isGlobal = true;
		public float weight = 1f;
		public float priority;
		public VolumeProfile sharedProfile;
		public VolumeProfile profile
		{
			get { if (sharedProfile == null) sharedProfile = ScriptableObject.CreateInstance<VolumeProfile>(); return sharedProfile; }
			set => sharedProfile = value;
		}
	}
}

namespace UnityEngine.Rendering.Universal
{
	public sealed class DepthOfField : VolumeComponent { }
	public sealed class LiftGammaGain : VolumeComponent { }

	public abstract class ScriptableRendererFeature : ScriptableObject
	{
		public bool isActive { get; private set; } = true;
		public void SetActive(bool active) { isActive = active; }
		public abstract void Create();
	}

	// The renderer feature that draws chosen layers (the VR GUI plane) after the scene.
	public class RenderObjects : ScriptableRendererFeature { public override void Create() { } }
}
