// Stand-in of the Unity engine: Object, the base of engine objects (identity, destroyed-is-null rules, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int s_nextId;
		int m_id = ++s_nextId;
		internal string m_name = "";
		internal bool m_destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_name; }
		internal virtual void SetName(string value) { m_name = value; }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_id; }
		public override int GetHashCode() { return m_id; }
		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}
		public override string ToString() { return m_destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		// --- Instantiate ---
		public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }

		static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_id = ++s_nextId;
				copy.m_destroyed = false;
				copy.m_name = original.m_name + "(Clone)";
				Cloner.DeepenCollections(copy);
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = Cloner.CopyHierarchy(srcGo, map);
			root.m_name = srcGo.m_name + "(Clone)";
			Cloner.CopyFields(map);
			Transform t = root.transform, st = srcGo.transform;
			if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
			else if (st.m_parent != null && (parent == null || worldStays)) { t.position = st.position; t.rotation = st.rotation; }
			if (parent != null) t.SetParent(parent, worldStays);
			Host.RefreshTree(root);
			return map[original];
		}

		// --- Destroy ---
		public static void Destroy(Object obj, float t = 0f)
		{
			if (IsNull(obj)) return;
			Host.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
		{
			if (IsNull(obj)) return;
			// allowDestroyingAssets is ignored here, unlike Unity, which refuses to destroy an
			// asset unless it is true.
			Host.DestroyNow(obj);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
		}

		// --- Find ---
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Host.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
	}

	// Copies GameObject hierarchies for Instantiate: serialized fields copied, references into the copied hierarchy remapped.
	internal static class Cloner
	{
		internal static GameObject CopyHierarchy(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.m_name);
			go.m_activeSelf = src.m_activeSelf;
			go.m_tag = src.m_tag;
			go.m_layer = src.m_layer;
			go.hideFlags = src.hideFlags;
			map[src] = go;
			foreach (Component c in src.m_components)
			{
				Component copy;
				if (c is Transform st)
				{
					Transform t = go.transform;
					if (t.GetType() != st.GetType()) t = go.ReplaceTransform(st.GetType());
					t.m_localPosition = st.m_localPosition;
					t.m_localRotation = st.m_localRotation;
					t.m_localScale = st.m_localScale;
					copy = t;
				}
				else
				{
					copy = go.CreateComponent(c.GetType());
					if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
				}
				copy.hideFlags = c.hideFlags;
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_children)
			{
				GameObject cc = CopyHierarchy(child.gameObject, map);
				cc.transform.m_parent = go.transform;
				go.transform.m_children.Add(cc.transform);
			}
			return go;
		}

		static bool IsCoreType(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject);
		}

		internal static void CopyFields(Dictionary<Object, Object> map)
		{
			var pairs = new List<KeyValuePair<Object, Object>>(map);
			foreach (var pair in pairs)
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type t = pair.Key.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
				{
					bool engine = t.Assembly == typeof(Object).Assembly;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!engine && !IsSerialized(f)) continue;
						object v = f.GetValue(pair.Key);
						if (engine) f.SetValue(pair.Value, CopyValue(v, map, true, 0));
						else if (Serializable(v, f.FieldType)) f.SetValue(pair.Value, CopyValue(v, map, false, 0));
					}
				}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static bool Serializable(object v, Type declared)
		{
			if (v == null) return true;
			Type t = v.GetType();
			// Any struct passes here and is copied on Instantiate, whereas Unity copies a
			// user-defined struct only if it is marked [Serializable].
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || v is Object || t.IsValueType) return true;
			if (t.IsArray) return t.GetArrayRank() == 1;
			// Any List<T> passes here, including a list of lists, which Unity's serializer does
			// not keep.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
			return IsSer(t) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t);
		}

		static bool IsSer(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

		static object CopyValue(object v, Dictionary<Object, Object> map, bool engine, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || t == typeof(string)) return v;
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				var a = (Array)v;
				var b = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map, engine, depth + 1), i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var a = (IList)v;
				var b = (IList)Activator.CreateInstance(t);
				foreach (object e in a) b.Add(CopyValue(e, map, engine, depth + 1));
				return b;
			}
			if (engine && v is IDictionary && t.IsGenericType && t.Namespace == "System.Collections.Generic")
			{
				try { return Activator.CreateInstance(t, v); } catch (Exception) { return v; }
			}
			if (depth > 7 || !IsSer(t) || typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t)) return v;
			// Every instance field of a nested [Serializable] object is copied, including private
			// fields without SerializeField, whereas Unity copies only the fields it serializes.
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, CopyValue(f.GetValue(v), map, engine, depth + 1));
			return copy;
		}

		// After MemberwiseClone of a non-GameObject asset: its arrays and collections become its own.
		internal static void DeepenCollections(Object copy)
		{
			for (Type t = copy.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly) continue;
					object v = f.GetValue(copy);
					if (v is Array a) f.SetValue(copy, a.Clone());
					else if (v != null && v.GetType().IsGenericType && (v is IList || v is IDictionary) && v.GetType().Namespace == "System.Collections.Generic")
					{
						try { f.SetValue(copy, Activator.CreateInstance(v.GetType(), v)); } catch (Exception) { }
					}
				}
		}
	}
}
