// Stand-in of the Unity engine: sound. AudioSource keeps its settings and a play position that runs with Time.time; no sound is made.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
	public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1, Dynamic = 2 }
	public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }

	public sealed class AudioClip : Object
	{
		AudioClip() { }
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length => frequency > 0 ? (float)samples / frequency : 0f;
		public AudioDataLoadState loadState { get; private set; }

		// A silent clip of that many samples per channel.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0.");
			if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0.");
			return new AudioClip { name = name, samples = Math.Max(lengthSamples, 0), channels = channels, frequency = frequency, loadState = AudioDataLoadState.Loaded };
		}
	}

	public class AudioBehaviour : Behaviour { }

	public sealed class AudioListener : AudioBehaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public sealed class AudioSource : AudioBehaviour
	{
		AudioClip theClip;
		bool playing, paused, seeked;
		float baseTime, stamp, thePitch = 1f, theVolume = 1f;
		// One-shots: when each ends (or, while paused, how long each has left).
		List<float> shots = new List<float>();

		public AudioClip clip
		{
			get => theClip;
			set { if (value != theClip) { Stop(); theClip = value; } }
		}
		public float volume { get => theVolume; set => theVolume = Math.Clamp(value, 0f, 1f); }
		public float pitch { get => thePitch; set { Rebase(); thePitch = value; } }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerPause { get; set; }
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public float dopplerLevel { get; set; } = 1f;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
		public AudioVelocityUpdateMode velocityUpdateMode { get; set; } = AudioVelocityUpdateMode.Auto;

		// Playing from Play until Stop, or until the clip's end when it does not loop; a disabled source plays nothing.
		public bool isPlaying
		{
			get
			{
				if (!isActiveAndEnabled) { if (playing || shots.Count > 0) Stop(); return false; }
				Update();
				if (paused) return false;
				return playing || shots.Exists(end => end > Time.time);
			}
		}

		// The play position in seconds.
		public float time
		{
			get
			{
				Update();
				float len = theClip != null ? theClip.length : 0f;
				if (!playing || paused) return baseTime;
				float t = baseTime + (Time.time - stamp) * thePitch;
				return loop && len > 0f ? t - (float)Math.Floor(t / len) * len : Math.Clamp(t, 0f, len);
			}
			set
			{
				float len = theClip != null ? theClip.length : 0f;
				baseTime = Math.Clamp(value, 0f, len);
				stamp = Time.time;
				seeked = true;
			}
		}

		// Plays the clip from the position last set (a paused source resumes; a playing one starts over).
		public void Play()
		{
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			if (theClip == null) return;
			if (paused) { paused = false; Resume(); if (playing) return; }
			if (playing && !seeked) baseTime = 0f;
			seeked = false;
			playing = true;
			stamp = Time.time;
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			float p = Math.Abs(thePitch) > 1e-6f ? Math.Abs(thePitch) : 1e-6f;
			Own().Add(paused ? clip.length / p : Time.time + clip.length / p);
		}

		public void Stop()
		{
			playing = false; paused = false;
			baseTime = 0f;
			Own().Clear();
		}

		public void Pause()
		{
			if (paused) return;
			Rebase();
			float now = Time.time;
			List<float> s = Own();
			for (int i = 0; i < s.Count; i++) s[i] = Math.Max(s[i] - now, 0f);
			paused = true;
		}

		public void UnPause()
		{
			if (!paused) return;
			paused = false;
			Resume();
		}

		void Resume()
		{
			stamp = Time.time;
			List<float> s = Own();
			for (int i = 0; i < s.Count; i++) s[i] += stamp;
		}

		// Keeps the position when the pitch changes.
		void Rebase()
		{
			if (playing && !paused) { float t = time; if (playing) { baseTime = t; stamp = Time.time; } }
		}

		// A clip that does not loop stops at its end and rewinds.
		void Update()
		{
			if (!playing || paused || loop || theClip == null) return;
			float t = baseTime + (Time.time - stamp) * thePitch;
			if (t >= theClip.length || t < 0f) { playing = false; baseTime = 0f; }
		}

		// A copy made field by field (Instantiate) gets its own list at its first use.
		int owner;
		List<float> Own()
		{
			if (owner != GetInstanceID()) { shots = new List<float>(shots); owner = GetInstanceID(); }
			return shots;
		}
	}
}
