// Stand-in of the Unity engine: Material (named properties kept in a dictionary), Shader, Renderer, MeshRenderer.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;
namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
		Shader() { }
		// There are no shader files: any name is found, and the same name gives the same shader.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (!known.TryGetValue(name, out Shader s)) known[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		HashSet<string> keywords = new HashSet<string>();
		int owner;
		int queue = -1;

		public Material(Shader shader) { this.shader = shader; owner = GetInstanceID(); props["_Color"] = Color.white; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			props = new Dictionary<string, object>(source.props);
			keywords = new HashSet<string>(source.keywords);
			queue = source.queue;
			owner = GetInstanceID();
		}

		public Shader shader { get; set; }
		/// <summary>
		/// A queue left at -1 reads as 2000 here whatever the shader, whereas Unity then reports
		/// the shader's own render queue.
		/// </summary>
		public int renderQueue { get => queue < 0 ? 2000 : queue; set => queue = value; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

		/// <summary>
		/// This stub answers only for names that were set, plus _Color, which the constructor sets,
		/// and texture names whose offset or scale was set. Unity answers from the properties the
		/// shader declares, whether or not they were ever set.
		/// </summary>
		public bool HasProperty(string name) => name != null && (props.ContainsKey(name) || props.ContainsKey(name + "_ST"));
		public void SetColor(string name, Color value) => Own()[name] = value;
		public Color GetColor(string name) => props.TryGetValue(name, out object v) && v is Color c ? c : new Color(0f, 0f, 0f, 0f);
		public void SetFloat(string name, float value) => Own()[name] = value;
		public float GetFloat(string name) => props.TryGetValue(name, out object v) && v is float f ? f : 0f;
		public void SetTexture(string name, Texture value) => Own()[name] = value;
		public Texture GetTexture(string name) => props.TryGetValue(name, out object v) ? v as Texture : null;
		public void SetTextureOffset(string name, Vector2 value) { Vector4 st = ST(name); Own()[name + "_ST"] = new Vector4(st.x, st.y, value.x, value.y); }
		public Vector2 GetTextureOffset(string name) { Vector4 st = ST(name); return new Vector2(st.z, st.w); }
		public void SetTextureScale(string name, Vector2 value) { Vector4 st = ST(name); Own()[name + "_ST"] = new Vector4(value.x, value.y, st.z, st.w); }
		public Vector2 GetTextureScale(string name) { Vector4 st = ST(name); return new Vector2(st.x, st.y); }
		public void EnableKeyword(string keyword) { Own(); keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { Own(); keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);

		Vector4 ST(string name) => props.TryGetValue(name + "_ST", out object v) && v is Vector4 st ? st : new Vector4(1f, 1f, 0f, 0f);
		// A copy made member by member (Instantiate) gets its own tables at its first change.
		Dictionary<string, object> Own()
		{
			if (owner != GetInstanceID())
			{
				props = new Dictionary<string, object>(props);
				keywords = new HashSet<string>(keywords);
				owner = GetInstanceID();
			}
			return props;
		}
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];

		public bool enabled { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool castShadows { get => shadowCastingMode != ShadowCastingMode.Off; set => shadowCastingMode = value ? ShadowCastingMode.On : ShadowCastingMode.Off; }
		public bool receiveShadows { get; set; } = true;

		public Material sharedMaterial
		{
			get => mats.Length > 0 ? mats[0] : null;
			set { Material[] m = new Material[Math.Max(mats.Length, 1)]; Array.Copy(mats, m, mats.Length); m[0] = value; mats = m; }
		}
		public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		// The material is the shared one here (Unity would copy it for this renderer); an empty renderer gets a blank one.
		public Material material
		{
			get { if (sharedMaterial == null) sharedMaterial = new Material(Shader.Find("Standard")); return mats[0]; }
			set => sharedMaterial = value;
		}
		public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
	}

	public class MeshRenderer : Renderer { }
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
