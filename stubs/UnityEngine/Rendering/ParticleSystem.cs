// Stand-in of the Unity engine: ParticleSystem (play state, module settings, a particle count worked out from them), ParticleSystemRenderer.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
	public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }

	[RequireComponent(typeof(ParticleSystemRenderer))]
	public sealed class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public ParticleSystemCurveMode mode { get; set; }
			public float constant { get; set; }
			public float constantMin { get; set; }
			public float constantMax { get; set; }
			public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; this.constant = constant; constantMin = constantMax = constant; }
			public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; constant = max; }
			public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
			internal float Max => mode == ParticleSystemCurveMode.TwoConstants ? Math.Max(constantMin, constantMax) : constant;
		}

		public struct MinMaxGradient
		{
			public ParticleSystemGradientMode mode { get; set; }
			public Color color { get; set; }
			public Color colorMin { get; set; }
			public Color colorMax { get; set; }
			public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; this.color = color; colorMin = colorMax = color; }
			public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; color = max; }
			public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
		}

		// The modules are views: setting a property changes the system, as in Unity.
		public struct MainModule
		{
			internal ParticleSystem ps;
			public float duration { get => ps.duration; set => ps.duration = value; }
			public bool loop { get => ps.loop; set => ps.loop = value; }
			public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
			public int maxParticles { get => ps.maxParticles; set => ps.maxParticles = value; }
			public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
			public MinMaxCurve startSpeed { get => ps.startSpeed; set => ps.startSpeed = value; }
			public MinMaxCurve startSize { get => ps.startSize; set => ps.startSize = value; }
			public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
			public float simulationSpeed { get => ps.simulationSpeed; set => ps.simulationSpeed = value; }
		}

		public struct EmissionModule
		{
			internal ParticleSystem ps;
			public bool enabled { get => ps.emissionEnabled; set { ps.Settle(); ps.emissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get => ps.rateOverTime; set { ps.Settle(); ps.rateOverTime = value; } }
		}

		public struct VelocityOverLifetimeModule
		{
			internal ParticleSystem ps;
			public bool enabled { get => ps.velocityEnabled; set => ps.velocityEnabled = value; }
			public MinMaxCurve x { get => ps.velocity[0]; set => ps.velocity[0] = value; }
			public MinMaxCurve y { get => ps.velocity[1]; set => ps.velocity[1] = value; }
			public MinMaxCurve z { get => ps.velocity[2]; set => ps.velocity[2] = value; }
		}

		float duration = 5f, simulationSpeed = 1f;
		bool loop = true, playOnAwake = true, emissionEnabled = true, velocityEnabled;
		int maxParticles = 1000;
		MinMaxCurve startLifetime = 5f, startSpeed = 5f, startSize = 1f, rateOverTime = 10f;
		MinMaxGradient startColor = Color.white;
		MinMaxCurve[] velocity = { 0f, 0f, 0f };

		bool playing, paused;
		float emitSince;
		int pausedCount;
		// Particles that Emit made, or that were alive when the rate changed: (count, time they die).
		List<KeyValuePair<int, float>> bursts = new List<KeyValuePair<int, float>>();

		public MainModule main => new MainModule { ps = this };
		public EmissionModule emission => new EmissionModule { ps = this };
		public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule { ps = Own() };

		public bool isPlaying => playing && !paused;
		public bool isEmitting => playing && !paused && emissionEnabled;
		public bool isPaused => paused;
		public bool isStopped => !playing && !paused;

		// Continuous emission gives rate x time particles, each living startLifetime; Emit adds bursts.
		public int particleCount
		{
			get
			{
				if (paused) return pausedCount;
				// Curves in two-constant mode count at their larger value here, whereas Unity
				// draws a random value between the two for each particle.
				float now = Time.time, life = startLifetime.Max, total = 0f;
				foreach (KeyValuePair<int, float> b in Own().bursts) if (b.Value > now) total += b.Key;
				if (isEmitting) total += rateOverTime.Max * Math.Min(now - emitSince, life);
				return (int)Math.Min(total, maxParticles);
			}
		}

		public void Play() { Play(true); }
		/// <summary>
		/// withChildren is ignored in this stub, so no child system is touched. Unity also plays,
		/// stops, pauses or clears the particle systems on child objects when it is true.
		/// </summary>
		public void Play(bool withChildren)
		{
			if (paused) { Settle(); paused = false; emitSince = Time.time; playing = true; return; }
			if (!playing) { playing = true; emitSince = Time.time; }
		}

		// Stops emitting; the particles made so far live out their lifetime.
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { if (!paused) Settle(); playing = false; paused = false; }

		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { if (!paused) { pausedCount = particleCount; paused = true; } }

		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { Own().bursts.Clear(); pausedCount = 0; emitSince = Time.time; }

		public void Emit(int count)
		{
			Own().bursts.Add(new KeyValuePair<int, float>(count, Time.time + startLifetime.Max));
			if (paused) pausedCount = Math.Min(pausedCount + count, maxParticles);
		}

		// Runs the system forward by t seconds (from the start when restart), then leaves it paused, as Unity does.
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart)
		{
			float life = startLifetime.Max;
			int before = restart ? 0 : particleCount;
			if (restart) Own().bursts.Clear();
			float made = emissionEnabled ? rateOverTime.Max * Math.Min(t, life) : 0f;
			pausedCount = (int)Math.Min(before + made, maxParticles);
			playing = true; paused = true;
		}

		// Turns the particles of continuous emission so far into a burst, so a change of rate or a stop keeps them.
		void Settle()
		{
			if (!isEmitting) return;
			float now = Time.time, life = startLifetime.Max;
			int alive = (int)(rateOverTime.Max * Math.Min(now - emitSince, life));
			// The continuously emitted particles are kept as one group that dies half a lifetime
			// later, so the count drops all at once. In Unity each particle dies at the end of its
			// own lifetime, so the count falls gradually.
			if (alive > 0) Own().bursts.Add(new KeyValuePair<int, float>(alive, now + life * 0.5f));
			emitSince = now;
		}

		// A copy made field by field (Instantiate) gets its own lists at its first use.
		int owner;
		ParticleSystem Own()
		{
			if (owner != GetInstanceID())
			{
				bursts = new List<KeyValuePair<int, float>>(bursts);
				velocity = (MinMaxCurve[])velocity.Clone();
				owner = GetInstanceID();
			}
			return this;
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
		public float maxParticleSize { get; set; } = 0.5f;
	}
}
