// Stand-in of the Unity engine: GameObject (components, activation, tags, layers, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		[ThreadStatic] internal static GameObject s_constructing;
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_asset;
		internal bool m_dontDestroy;
		internal string m_tag = "Untagged";
		internal int m_layer;
		internal LinkedListNode<GameObject> m_node;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			m_name = name;
			m_node = Host.Register(this);
			CreateComponent(typeof(Transform));
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			if (components == null) return;
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored in this stub; Unity accepts only layers 0 to 31 and reports an error
		/// for other values.
		/// </summary>
		public int layer { get { return m_layer; } set { m_layer = value; } }
		/// <summary>
		/// Any string is accepted here, and null becomes Untagged; Unity throws for a tag not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return m_tag == tag; }

		// --- activation ---
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.gameObject.m_activeSelf) return false;
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			Host.RefreshTree(this);
		}
		public void SetActiveRecursively(bool state)
		{
			SetFlagDeep(this, state);
			Host.RefreshTree(this);
		}
		static void SetFlagDeep(GameObject go, bool state)
		{
			go.m_activeSelf = state;
			foreach (Transform c in go.m_transform.m_children) SetFlagDeep(c.gameObject, state);
		}
		internal bool inScene
		{
			get { return !m_destroyed && !m_transform.root.gameObject.m_asset; }
		}

		// --- components ---
		internal Component CreateComponent(Type type)
		{
			GameObject prev = s_constructing;
			s_constructing = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			finally { s_constructing = prev; }
			c.m_gameObject = this;
			if (c is Transform t)
			{
				if (m_transform == null) { m_transform = t; m_components.Insert(0, t); }
			}
			else m_components.Add(c);
			if (c is MonoBehaviour mb) Host.Register(mb);
			return c;
		}
		internal Transform ReplaceTransform(Type type)
		{
			Transform old = m_transform;
			m_transform = null;
			m_components.Remove(old);
			var t = (Transform)CreateComponent(type);
			t.m_localPosition = old.m_localPosition; t.m_localRotation = old.m_localRotation; t.m_localScale = old.m_localScale;
			t.m_parent = old.m_parent;
			if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = t;
			foreach (Transform c in old.m_children) { c.m_parent = t; t.m_children.Add(c); }
			old.m_children.Clear();
			old.m_destroyed = true;
			return t;
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType.IsInstanceOfType(m_transform)) return null;
				return ReplaceTransform(componentType);
			}
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c = CreateComponent(componentType);
			if (c is MonoBehaviour mb) Host.Refresh(mb);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { return (Component[])ToArray(Elem(type), Collect(type, false, false)); }
		public T[] GetComponents<T>() { return (T[])ToArray(typeof(T), Collect(typeof(T), false, false)); }

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> l = Collect(type, true, includeInactive, true);
			return l.Count > 0 ? l[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return (Component[])ToArray(Elem(type), Collect(type, true, includeInactive)); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return (T[])ToArray(typeof(T), Collect(typeof(T), true, includeInactive)); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		internal List<Component> Collect(Type type, bool children, bool includeInactive, bool firstOnly = false)
		{
			var l = new List<Component>();
			CollectInto(this, type, children, includeInactive, firstOnly, l);
			return l;
		}
		static void CollectInto(GameObject go, Type type, bool children, bool includeInactive, bool firstOnly, List<Component> l)
		{
			if (children && !includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_components)
				if (type.IsInstanceOfType(c)) { l.Add(c); if (firstOnly) return; }
			if (!children) return;
			foreach (Transform t in go.m_transform.m_children)
			{
				CollectInto(t.gameObject, type, true, includeInactive, firstOnly, l);
				if (firstOnly && l.Count > 0) return;
			}
		}
		static Array ToArray(Type type, List<Component> l)
		{
			Array a = Array.CreateInstance(type, l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
			return a;
		}
		static Type Elem(Type type) { return typeof(Component).IsAssignableFrom(type) ? type : typeof(Component); }

		// --- messages ---
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (GameObject go in Host.Subtree(this)) any |= go.Deliver(methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		internal bool Deliver(string methodName, object value)
		{
			if (m_destroyed || !activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in m_components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.m_destroyed) continue;
				MethodInfo m = Messages.Find(c.GetType(), methodName, value);
				if (m == null) continue;
				any = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				object r = Host.Call(mb, m, args);
				if (r is System.Collections.IEnumerator e) mb.StartCoroutine(e);
			}
			return any;
		}

		// --- find ---
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Host.SceneObjects())
			{
				if (go.m_name != first) continue;
				if (name.StartsWith("/") && go.m_transform.m_parent != null) continue;
				if (slash < 0) { if (go.activeInHierarchy) return go; continue; }
				Transform t = go.m_transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that no active object carries gives null here, and FindGameObjectsWithTag gives an
		/// empty array, whatever the tag; Unity throws when the tag is not defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Host.SceneObjects())
				if (go.m_tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			foreach (GameObject go in Host.SceneObjects())
				if (go.m_tag == tag && go.activeInHierarchy) l.Add(go);
			return l.ToArray();
		}
	}
}
