// Stand-in of the Unity engine: Animation, AnimationClip, AnimationState; a state's time runs with Time.time while it plays, nothing moves.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		// Unity works the length out from the curves; here the host sets it.
		public float length { get; set; }
		public WrapMode wrapMode { get; set; } = WrapMode.Default;
	}

	public sealed class AnimationState
	{
		internal Animation owner;
		bool playing;
		float baseTime, stamp, spd = 1f;

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float length => clip != null ? clip.length : 0f;
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }

		public float speed
		{
			get => spd;
			set { Rebase(); spd = value; }
		}

		// Playing: the time moves on with Time.time; a clip that does not loop stops at its end and rewinds.
		public bool enabled
		{
			get { Update(); return playing; }
			set { Rebase(); playing = value; if (value) stamp = Time.time; }
		}

		public float time
		{
			get
			{
				Update();
				if (!playing) return baseTime;
				float t = baseTime + (Time.time - stamp) * spd;
				switch (Mode)
				{
					case WrapMode.Loop: return length > 0f ? Repeat(t, length) : 0f;
					case WrapMode.PingPong:
						if (length <= 0f) return 0f;
						float p = Repeat(t, 2f * length);
						return p <= length ? p : 2f * length - p;
					default: return t;
				}
			}
			set { baseTime = value; stamp = Time.time; }
		}

		public float normalizedTime
		{
			get => length > 0f ? time / length : 0f;
			set => time = value * length;
		}

		WrapMode Mode
		{
			get
			{
				WrapMode m = wrapMode != WrapMode.Default ? wrapMode : clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner != null ? owner.wrapMode : WrapMode.Once;
				return m == WrapMode.Default ? WrapMode.Once : m;
			}
		}

		void Rebase()
		{
			if (playing) { float t = time; if (playing) { baseTime = t; stamp = Time.time; } }
		}

		// A clip played once ends when its time leaves 0..length.
		void Update()
		{
			if (!playing || Mode != WrapMode.Once) return;
			float t = baseTime + (Time.time - stamp) * spd;
			if (t > length || t < 0f) { playing = false; baseTime = 0f; weight = 0f; }
		}

		internal AnimationState CopyFor(Animation a)
		{
			AnimationState c = (AnimationState)MemberwiseClone();
			c.owner = a;
			return c;
		}

		static float Repeat(float t, float len) => t - (float)Math.Floor(t / len) * len;
	}

	public sealed class Animation : Behaviour
	{
		List<AnimationState> list = new List<AnimationState>();
		int listOwner;

		// A copy made field by field (Instantiate) gets its own states at its first use.
		List<AnimationState> states
		{
			get
			{
				if (listOwner != GetInstanceID())
				{
					List<AnimationState> copy = new List<AnimationState>();
					foreach (AnimationState s in list) copy.Add(s.CopyFor(this));
					list = copy; listOwner = GetInstanceID();
				}
				return list;
			}
		}

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; } = WrapMode.Default;

		public AnimationState this[string name] => states.Find(s => s.name == name);

		public bool isPlaying => states.Exists(s => s.enabled);
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { owner = this, name = newName, clip = clip });
		}

		// Plays the default clip.
		public bool Play()
		{
			if (clip == null) return false;
			AnimationState s = states.Find(x => x.clip == clip);
			if (s == null) { AddClip(clip, clip.name); s = this[clip.name]; }
			return Play(s.name);
		}
		// Starts the state (from its current time; a finished one starts over) and stops the others.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states) if (o != s && o.enabled) { o.enabled = false; o.time = 0f; o.weight = 0f; }
			if (!s.enabled) s.enabled = true;
			s.weight = 1f;
			return true;
		}

		// No blending: a cross-fade switches at once.
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop() { foreach (AnimationState s in states) StopState(s); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) StopState(s); }
		static void StopState(AnimationState s) { s.enabled = false; s.time = 0f; s.weight = 0f; }
	}
}
