// Stand-in of the Unity engine: the host's entry (run frames, scenes, prefabs, reset) and the player loop behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		// Runs n frames of the player loop, each advancing unscaled time by deltaTime; stops early once Application.Quit was called.
		public static void RunFrames(int n, float deltaTime = 1f / 60f)
		{
			if (s_inFrame) throw new InvalidOperationException("Host.RunFrames called from inside a frame");
			for (int i = 0; i < n && !quitRequested; i++) Frame(deltaTime);
		}
		// Runs frames of deltaTime until s seconds of unscaled time have passed.
		public static void RunSeconds(float s, float deltaTime = 1f / 60f) { RunFrames((int)Math.Ceiling(s / deltaTime - 1e-4), deltaTime); }
		// Registers the builder called when the scene of this name loads (as in Unity, Awake/OnEnable of what it builds run after it returns); build indexes follow the registration order.
		public static void RegisterScene(string name, Action builder)
		{
			int i = s_scenes.FindIndex(s => s.Key == name);
			if (i >= 0) s_scenes[i] = new KeyValuePair<string, Action>(name, builder);
			else s_scenes.Add(new KeyValuePair<string, Action>(name, builder));
		}
		// Loads a scene at once when called between frames (inside a frame: at its end), as LoadScene does.
		public static void LoadScene(string name)
		{
			if (s_inFrame) RequestLoad(name, SceneIndex(name), LoadSceneMode.Single);
			else LoadNow(name, SceneIndex(name), LoadSceneMode.Single);
		}
		// Creates an empty prefab: a root kept out of the scene (no messages, not found, kept across loads) to Instantiate; parent its children before adding their components.
		public static GameObject NewPrefab(string name) { var go = new GameObject(name); go.m_asset = true; return go; }
		// A fresh world: destroys every object and prefab, resets time, scene, quit, errors, opened URLs, Input, GUIHost and the in-memory PlayerPrefs (read again from file); keeps registered scenes and settings.
		public static void Reset()
		{
			s_inFrame = false;
			s_building = 0;
			bool thr = throwExceptions;
			throwExceptions = false;
			foreach (GameObject go in new List<GameObject>(s_objects))
				if (go.m_transform.m_parent == null) DestroyNow(go);
			throwExceptions = thr;
			s_objects.Clear(); s_behaviours.Clear(); s_sorted = null; s_coroutines.Clear(); s_destroyQueue.Clear(); s_startQueue.Clear();
			s_pendingLoad = null; s_asyncLoads.Clear(); s_fixedStep = 0; s_phase = 0;
			Time.ResetClock();
			s_active = new Scene("", -1);
			quitRequested = false;
			openedURLs.Clear();
			errors.Clear();
			PlayerPrefs.Unload();
			Input.Reset();
			GUIHost.Reset();
		}
		// True once Application.Quit was called.
		public static bool quitRequested { get; internal set; }
		// URLs given to Application.OpenURL, in order (nothing is opened).
		public static readonly List<string> openedURLs = new List<string>();
		// Where Debug writes (null, the default: nowhere).
		public static TextWriter log;
		// Exceptions thrown by scripts in messages and coroutines; the loop collects them and goes on, as Unity does.
		public static readonly List<Exception> errors = new List<Exception>();
		// When true, exceptions thrown by scripts propagate out of the loop instead of being collected.
		public static bool throwExceptions;

		// ---------------- state ----------------
		static readonly LinkedList<GameObject> s_objects = new LinkedList<GameObject>();
		static readonly LinkedList<MonoBehaviour> s_behaviours = new LinkedList<MonoBehaviour>();
		static MonoBehaviour[] s_sorted;
		static long s_seq;
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
		static List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
		internal static Scene s_active = new Scene("", -1);
		static Tuple<string, int, LoadSceneMode> s_pendingLoad;
		static readonly List<Tuple<string, int, LoadSceneMode, AsyncOperation>> s_asyncLoads = new List<Tuple<string, int, LoadSceneMode, AsyncOperation>>();
		static bool s_inFrame;
		static int s_building;
		static int s_phase;
		static long s_fixedStep;
		const int PhaseFixed = 1, PhaseUpdate = 2, PhaseLate = 3, PhaseGUI = 4, PhaseEnd = 5, PhaseAfter = 6;

		// ---------------- registry ----------------
		internal static LinkedListNode<GameObject> Register(GameObject go) { return s_objects.AddLast(go); }
		internal static void Register(MonoBehaviour mb)
		{
			mb.m_seq = ++s_seq;
			mb.m_messages = Messages.Bind(mb);
			var order = (DefaultExecutionOrder)Attribute.GetCustomAttribute(mb.GetType(), typeof(DefaultExecutionOrder), true);
			mb.m_order = order != null ? order.order : 0;
			mb.m_node = s_behaviours.AddLast(mb);
			s_sorted = null;
		}
		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (var n = s_objects.First; n != null; n = n.Next)
				if (n.Value.inScene) yield return n.Value;
		}
		internal static List<GameObject> Subtree(GameObject root)
		{
			var l = new List<GameObject>();
			AddSubtree(root, l);
			return l;
		}
		static void AddSubtree(GameObject go, List<GameObject> l)
		{
			l.Add(go);
			foreach (Transform c in go.m_transform.m_children) AddSubtree(c.gameObject, l);
		}
		static MonoBehaviour[] Sorted()
		{
			if (s_sorted == null)
			{
				var a = new MonoBehaviour[s_behaviours.Count];
				s_behaviours.CopyTo(a, 0);
				Array.Sort(a, (x, y) => x.m_order != y.m_order ? x.m_order.CompareTo(y.m_order) : x.m_seq.CompareTo(y.m_seq));
				s_sorted = a;
			}
			return s_sorted;
		}

		// ---------------- activation ----------------
		internal static void RefreshTree(GameObject root)
		{
			if (root == null || root.m_destroyed) return;
			foreach (GameObject go in Subtree(root))
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour mb) Refresh(mb);
		}
		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.m_destroyed || s_building > 0) return;
			GameObject go = mb.m_gameObject;
			bool live = go.inScene && go.activeInHierarchy;
			if (live && !mb.m_awoken)
			{
				mb.m_awoken = true;
				Send(mb, Messages.Awake);
				if (mb.m_destroyed) return;
				live = go.inScene && go.activeInHierarchy;
			}
			bool want = live && mb.m_enabled;
			if (want && !mb.m_enableCalled)
			{
				mb.m_enableCalled = true;
				if (!mb.m_started && !mb.m_startQueued) { mb.m_startQueued = true; s_startQueue.Add(mb); }
				Send(mb, Messages.OnEnable);
			}
			else if (!want && mb.m_enableCalled)
			{
				mb.m_enableCalled = false;
				Send(mb, Messages.OnDisable);
			}
			if (!live) StopCoroutines(mb, c => true);
		}

		// ---------------- calling scripts ----------------
		internal static void Send(MonoBehaviour mb, int message)
		{
			Delegate d = mb.m_messages[message];
			if (d == null) return;
			try
			{
				if (d is Action a) a();
				else
				{
					object r = ((Func<object>)d)();
					if (r is IEnumerator e && !mb.m_destroyed) StartCoroutine(mb, e, null);
				}
			}
			catch (Exception e) when (!throwExceptions) { Report(e); }
		}
		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e)
			{
				if (throwExceptions) ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				Report(e.InnerException);
				return null;
			}
		}
		static void Report(Exception e)
		{
			errors.Add(e);
			Debug.LogException(e);
		}

		// ---------------- the frame ----------------
		static void Frame(float dt)
		{
			s_inFrame = true;
			try
			{
				s_phase = 0;
				Time.Advance(dt);
				RunStarts();
				while (Time.fixedDeltaTime > 0f && Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-7)
				{
					Time.s_fixedTime += Time.fixedDeltaTime;
					Time.s_inFixed = true;
					s_phase = PhaseFixed;
					s_fixedStep++;
					try
					{
						Each(Messages.FixedUpdate);
						Resume(PhaseFixed);
					}
					finally { Time.s_inFixed = false; }
					RunStarts();
				}
				MouseEvents.Send();
				s_phase = PhaseUpdate;
				Each(Messages.Update);
				Resume(PhaseUpdate);
				RunStarts();
				s_phase = PhaseLate;
				Each(Messages.LateUpdate);
				s_phase = PhaseGUI;
				GUIHost.BeginFrame();
				// Each enabled script's OnGUI runs once per frame here; Unity calls OnGUI several
				// times per frame, at least once for layout and once for repaint.
				Each(Messages.OnGUI);
				s_phase = PhaseEnd;
				Resume(PhaseEnd);
				s_phase = PhaseAfter;
				RunDestroys();
				RunLoads();
				Input.EndFrame();
			}
			finally { s_inFrame = false; s_phase = 0; }
		}
		static void Each(int message)
		{
			foreach (MonoBehaviour mb in Sorted())
				if (!mb.m_destroyed && mb.m_started && mb.m_enableCalled && mb.m_messages[message] != null)
				{
					if (message == Messages.OnGUI) GUIHost.BeginGUI();
					Send(mb, message);
				}
		}
		static void RunStarts()
		{
			while (s_startQueue.Count > 0)
			{
				List<MonoBehaviour> batch = s_startQueue;
				s_startQueue = new List<MonoBehaviour>();
				batch.Sort((x, y) => x.m_order != y.m_order ? x.m_order.CompareTo(y.m_order) : x.m_seq.CompareTo(y.m_seq));
				foreach (MonoBehaviour mb in batch)
				{
					mb.m_startQueued = false;
					if (mb.m_destroyed || mb.m_started || !mb.m_enableCalled) continue;
					mb.m_started = true;
					Send(mb, Messages.Start);
				}
			}
		}

		// ---------------- coroutines ----------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (owner.m_destroyed || !owner.m_gameObject.inScene || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
			c.m_stack.Push(routine);
			s_coroutines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_coroutines)
				if (c.m_owner == (object)owner && !c.m_done && match(c)) c.m_done = true;
		}
		internal static bool HasCoroutine(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_coroutines)
				if (c.m_owner == (object)owner && !c.m_done && match(c)) return true;
			return false;
		}
		static void Step(Coroutine c)
		{
			while (!c.m_done)
			{
				if (c.m_stack.Count == 0) { Finish(c); return; }
				IEnumerator top = c.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) when (!throwExceptions) { Report(e); Finish(c); return; }
				catch { Finish(c); throw; }
				if (c.m_done) return;
				if (!moved) { c.m_stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.m_stack.Push(nested); continue; }
				if (y is Coroutine other && other.m_done) continue;
				c.m_wait = y;
				c.m_frame = Time.frameCount;
				c.m_phase = s_phase;
				c.m_fixedStep = s_fixedStep;
				if (y is WaitForSeconds w) c.m_until = Time.time + w.m_Seconds;
				return;
			}
		}
		static void Finish(Coroutine c)
		{
			if (c.m_done && c.m_stack.Count == 0) return;
			c.m_done = true;
			c.m_stack.Clear();
			foreach (Coroutine w in s_coroutines.ToArray())
				if (!w.m_done && w.m_wait == (object)c) Step(w);
		}
		static bool Ready(Coroutine c, int phase)
		{
			object y = c.m_wait;
			if (y is WaitForFixedUpdate) return phase == PhaseFixed && s_fixedStep > c.m_fixedStep;
			if (y is WaitForEndOfFrame) return phase == PhaseEnd && (Time.frameCount > c.m_frame || c.m_phase < PhaseEnd);
			if (phase != PhaseUpdate || Time.frameCount <= c.m_frame) return false;
			if (y is WaitForSeconds) return Time.time >= c.m_until;
			if (y is AsyncOperation op) return op.isDone;
			if (y is Coroutine other) return other.m_done;
			return true;
		}
		static void Resume(int phase)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (!c.m_done && Ready(c, phase)) Step(c);
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// ---------------- destroy ----------------
		internal static void QueueDestroy(Object obj, float t) { s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_time + Math.Max(0f, t))); }
		static void RunDestroys()
		{
			for (int i = 0; i < s_destroyQueue.Count; i++)
			{
				if (s_destroyQueue[i].Value > Time.s_time + 1e-7) continue;
				Object o = s_destroyQueue[i].Key;
				s_destroyQueue.RemoveAt(i--);
				if (o) DestroyNow(o);
			}
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = Subtree(go);
				var mbs = new List<MonoBehaviour>();
				foreach (GameObject g in all) foreach (Component c in g.m_components) if (c is MonoBehaviour mb) mbs.Add(mb);
				foreach (MonoBehaviour mb in mbs) if (mb.m_enableCalled && !mb.m_destroyed) { mb.m_enableCalled = false; Send(mb, Messages.OnDisable); }
				foreach (MonoBehaviour mb in mbs) if (mb.m_awoken && !mb.m_destroyed) Send(mb, Messages.OnDestroy);
				if (go.m_destroyed) return;
				Transform t = go.m_transform;
				if (t.m_parent != null) { t.m_parent.m_children.Remove(t); t.m_parent = null; }
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_components) Kill(c);
					g.m_destroyed = true;
					if (g.m_node != null && g.m_node.List != null) s_objects.Remove(g.m_node);
				}
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb)
				{
					if (mb.m_enableCalled) { mb.m_enableCalled = false; Send(mb, Messages.OnDisable); }
					if (mb.m_awoken && !mb.m_destroyed) Send(mb, Messages.OnDestroy);
				}
				if (comp.m_destroyed) return;
				comp.m_gameObject?.m_components.Remove(comp);
				Kill(comp);
			}
			else obj.m_destroyed = true;
		}
		static void Kill(Component c)
		{
			c.m_destroyed = true;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, x => true);
				if (mb.m_node != null && mb.m_node.List != null) { s_behaviours.Remove(mb.m_node); s_sorted = null; }
			}
		}

		// ---------------- scenes ----------------
		internal static int SceneIndex(string name) { return s_scenes.FindIndex(s => s.Key == name); }
		internal static string SceneName(int index) { return index >= 0 && index < s_scenes.Count ? s_scenes[index].Key : null; }
		internal static void RequestLoad(string name, int index, LoadSceneMode mode) { s_pendingLoad = Tuple.Create(name, index, mode); }
		internal static AsyncOperation RequestLoadAsync(string name, int index, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			s_asyncLoads.Add(Tuple.Create(name, index, mode, op));
			return op;
		}
		static void RunLoads()
		{
			if (s_pendingLoad != null)
			{
				var p = s_pendingLoad;
				s_pendingLoad = null;
				LoadNow(p.Item1, p.Item2, p.Item3);
			}
			foreach (var a in s_asyncLoads.ToArray())
			{
				if (a.Item4.progress < 0.9f) { a.Item4.SetProgress(0.9f); continue; }
				if (!a.Item4.allowSceneActivation) continue;
				s_asyncLoads.Remove(a);
				LoadNow(a.Item1, a.Item2, a.Item3);
				a.Item4.MarkDone();
			}
		}
		static void LoadNow(string name, int index, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in new List<GameObject>(s_objects))
					if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_asset && !go.m_dontDestroy) DestroyNow(go);
				s_active = new Scene(name, index);
				Time.s_levelLoadTime = Time.s_time;
			}
			Action builder = index >= 0 && index < s_scenes.Count ? s_scenes[index].Value : null;
			s_building++;
			try { builder?.Invoke(); }
			catch (Exception e) when (!throwExceptions) { Report(e); }
			finally { s_building--; }
			if (s_building == 0)
				foreach (MonoBehaviour mb in new List<MonoBehaviour>(s_behaviours)) Refresh(mb);
		}

		// ---------------- quit ----------------
		internal static void Quit()
		{
			if (quitRequested) return;
			quitRequested = true;
			// After this, nothing is destroyed and no OnDisable or OnDestroy is sent, and only the
			// quit flag stops further frames; Unity sends those messages as it tears down the
			// scene after OnApplicationQuit.
			foreach (MonoBehaviour mb in Sorted())
				if (!mb.m_destroyed && mb.m_awoken && mb.m_gameObject.inScene) Send(mb, Messages.OnApplicationQuit);
			PlayerPrefs.Save();
		}
	}

	// Finds the message methods of scripts by reflection (any visibility, declared on the script or its bases).
	internal static class Messages
	{
		internal const int Awake = 0, Start = 1, Update = 2, FixedUpdate = 3, LateUpdate = 4, OnGUI = 5, OnEnable = 6, OnDisable = 7, OnDestroy = 8, OnApplicationQuit = 9;
		static readonly string[] s_names = { "Awake", "Start", "Update", "FixedUpdate", "LateUpdate", "OnGUI", "OnEnable", "OnDisable", "OnDestroy", "OnApplicationQuit" };
		static readonly Dictionary<Type, MethodInfo[]> s_byType = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<Tuple<Type, string, Type>, MethodInfo> s_found = new Dictionary<Tuple<Type, string, Type>, MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Delegate[] Bind(MonoBehaviour mb)
		{
			MethodInfo[] ms;
			lock (s_byType)
			{
				if (!s_byType.TryGetValue(mb.GetType(), out ms))
				{
					ms = new MethodInfo[s_names.Length];
					for (int i = 0; i < ms.Length; i++) ms[i] = Find(mb.GetType(), s_names[i], null, true);
					s_byType[mb.GetType()] = ms;
				}
			}
			var ds = new Delegate[ms.Length];
			for (int i = 0; i < ms.Length; i++)
			{
				MethodInfo m = ms[i];
				if (m == null) continue;
				if (m.ReturnType == typeof(void)) ds[i] = Delegate.CreateDelegate(typeof(Action), mb, m);
				else if (m.ReturnType == typeof(IEnumerator)) { var f = (Func<IEnumerator>)Delegate.CreateDelegate(typeof(Func<IEnumerator>), mb, m); ds[i] = (Func<object>)(() => f()); }
				else ds[i] = (Func<object>)(() => { try { return m.Invoke(mb, null); } catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; } });
			}
			return ds;
		}

		internal static MethodInfo Find(Type type, string name, object value) { return Find(type, name, value, false); }
		static MethodInfo Find(Type type, string name, object value, bool noArgsOnly)
		{
			var key = Tuple.Create(type, name, noArgsOnly ? typeof(void) : value?.GetType());
			lock (s_found)
			{
				if (s_found.TryGetValue(key, out MethodInfo found)) return found;
				MethodInfo none = null, one = null;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Flags))
					{
						if (m.Name != name || m.IsGenericMethodDefinition) continue;
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 0) { if (none == null) none = m; }
						else if (ps.Length == 1 && !noArgsOnly && one == null && (value == null ? !ps[0].ParameterType.IsByRef : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
					}
				found = noArgsOnly ? none : value != null ? (one ?? none) : (none ?? one);
				s_found[key] = found;
				return found;
			}
		}
	}
}
