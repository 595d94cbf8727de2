// Stand-in of the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public Component()
		{
			m_gameObject = GameObject.s_constructing;
			GameObject.s_constructing = null;
		}

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject?.m_transform; } }
		internal override string GetName() { return m_gameObject != null ? m_gameObject.m_name : m_name; }
		internal override void SetName(string value) { if (m_gameObject != null) m_gameObject.m_name = value; else m_name = value; }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type t) { return m_gameObject.GetComponentInChildren(t); }
		public Component GetComponentInChildren(Type t, bool includeInactive) { return m_gameObject.GetComponentInChildren(t, includeInactive); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type t) { return m_gameObject.GetComponentsInChildren(t); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return m_gameObject.GetComponentsInChildren(t, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component GetComponentInParent(Type t) { return m_gameObject.GetComponentInParent(t); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb) Host.Refresh(mb);
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal LinkedListNode<MonoBehaviour> m_node;
		internal Delegate[] m_messages;
		internal int m_order;
		internal long m_seq;
		internal bool m_awoken, m_enableCalled, m_started, m_startQueued;

		public bool useGUILayout { get; set; } = true;
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			return Host.StartCoroutine(this, routine, null);
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.Find(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return r is IEnumerator e ? Host.StartCoroutine(this, e, methodName) : null;
		}
		public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(this, c => c.m_routine == routine); }
		public void StopCoroutine(Coroutine routine) { Host.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Host.StopCoroutines(this, c => c.m_methodName == methodName); }
		public void StopAllCoroutines() { Host.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		/// <summary>
		/// A repeatRate of 0 repeats every frame here, while Unity throws for a repeat rate that
		/// small.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.StartCoroutine(this, InvokeRoutine(methodName, time, repeatRate), "\u0001" + methodName);
		}
		IEnumerator InvokeRoutine(string methodName, float time, float repeatRate)
		{
			if (time > 0f) yield return new WaitForSeconds(time); else yield return null;
			while (true)
			{
				var m = Messages.Find(GetType(), methodName, null);
				if (m != null) Host.Call(this, m, null); else Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				if (repeatRate < 0f) yield break;
				if (repeatRate > 0f) yield return new WaitForSeconds(repeatRate); else yield return null;
			}
		}
		public void CancelInvoke() { Host.StopCoroutines(this, c => c.m_methodName != null && c.m_methodName.StartsWith("\u0001")); }
		public void CancelInvoke(string methodName) { Host.StopCoroutines(this, c => c.m_methodName == "\u0001" + methodName); }
		public bool IsInvoking() { return Host.HasCoroutine(this, c => c.m_methodName != null && c.m_methodName.StartsWith("\u0001")); }
		public bool IsInvoking(string methodName) { return Host.HasCoroutine(this, c => c.m_methodName == "\u0001" + methodName); }
	}
}
