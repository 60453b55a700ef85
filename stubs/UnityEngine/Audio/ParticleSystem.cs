// Stand-in for the Unity engine's ParticleSystem: particles are not drawn or moved, but they are
// counted for real. Each particle lives its lifetime (main.startLifetime, or the one given to
// Emit) in scaled game time; while the system plays, the emission module's rate adds rate*dt
// particles a second (fractions carry over), for main.duration seconds unless main.loop is set.
// Like the engine, a system plays on awake (main.playOnAwake, true by default) and is stopped and
// cleared when its GameObject is deactivated. The host drives the count with Play, Stop, Clear,
// Emit(n) and emission.rateOverTime, and sets lifetimes through main.startLifetime.
// The modules are structs that write straight through to their system, as in the engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemCurveMode
	{
		Constant = 0,
		TwoConstants = 3
	}

	public sealed class ParticleSystem : Component
	{
		// A value, or a random value between two constants (only the constant modes are kept).
		public struct MinMaxCurve
		{
			public ParticleSystemCurveMode mode;
			public float constantMin;
			public float constantMax;

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve { constantMax = constant };
			}

			internal float Evaluate()
			{
				return mode == ParticleSystemCurveMode.TwoConstants ? Mathf.Lerp(constantMin, constantMax, Random.value) : constantMax;
			}
		}

		public struct MainModule
		{
			internal ParticleSystem system;

			public MinMaxCurve startLifetime
			{
				get { return system.startLifetime; }
				set { system.startLifetime = value; }
			}

			public float duration
			{
				get { return system.durationValue; }
				set { system.durationValue = value; }
			}

			public bool loop
			{
				get { return system.looping; }
				set { system.looping = value; }
			}

			public bool playOnAwake
			{
				get { return system.playOnAwake; }
				set { system.playOnAwake = value; }
			}
		}

		public struct EmissionModule
		{
			internal ParticleSystem system;

			public MinMaxCurve rateOverTime
			{
				get { return system.rate; }
				set { system.rate = value; }
			}

			// The older name of rateOverTime.
			public MinMaxCurve rate
			{
				get { return system.rate; }
				set { system.rate = value; }
			}
		}

		// Kept for the scripts that set it; particles do not move here.
		public struct VelocityOverLifetimeModule
		{
			internal ParticleSystem system;

			public bool enabled
			{
				get { return system.velocityEnabled; }
				set { system.velocityEnabled = value; }
			}

			public MinMaxCurve x
			{
				get { return system.velocity[0]; }
				set { system.velocity[0] = value; }
			}

			public MinMaxCurve y
			{
				get { return system.velocity[1]; }
				set { system.velocity[1] = value; }
			}

			public MinMaxCurve z
			{
				get { return system.velocity[2]; }
				set { system.velocity[2] = value; }
			}
		}

		// The engine's defaults.
		MinMaxCurve startLifetime = 5f;
		float durationValue = 5f;
		bool looping = true;
		bool playOnAwake = true;
		MinMaxCurve rate = 10f;
		bool velocityEnabled;
		MinMaxCurve[] velocity = new MinMaxCurve[3];

		// Seconds each living particle has left.
		List<float> lifeLeft = new List<float>();
		float emitCarry;
		float playTime;
		bool playing;
		bool emitting;

		public MainModule main
		{
			get { return new MainModule { system = this }; }
		}

		public EmissionModule emission
		{
			get { return new EmissionModule { system = this }; }
		}

		public VelocityOverLifetimeModule velocityOverLifetime
		{
			get { return new VelocityOverLifetimeModule { system = this }; }
		}

		public int particleCount
		{
			get { return lifeLeft.Count; }
		}

		// True from Play until it has stopped emitting and its last particle has died.
		public bool isPlaying
		{
			get { return playing; }
		}

		// The older name of main.duration.
		public float duration
		{
			get { return durationValue; }
		}

		public void Play()
		{
			if (!emitting)
			{
				playTime = 0f;
				emitCarry = 0f;
			}
			playing = emitting = true;
		}

		// Stops emitting; the living particles live out their lifetimes.
		public void Stop()
		{
			emitting = false;
			playing = playing && lifeLeft.Count > 0;
		}

		public void Clear()
		{
			lifeLeft.Clear();
			playing = emitting;
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				lifeLeft.Add(startLifetime.Evaluate());
		}

		// One particle with its own lifetime; position, velocity, size and colour are not kept.
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
		{
			lifeLeft.Add(lifetime);
		}

		internal override void EngineEnabledChanged(bool enabled)
		{
			if (!enabled)
			{
				Stop();
				Clear();
			}
			else if (playOnAwake && !playing)
				Play();
		}

		internal override void EngineTick(float deltaTime)
		{
			for (int i = lifeLeft.Count - 1; i >= 0; i--)
			{
				// A hair of slack, so rounding in the summed frame times does not keep a particle a
				// frame longer than its lifetime.
				lifeLeft[i] -= deltaTime;
				if (lifeLeft[i] <= 1e-4f)
					lifeLeft.RemoveAt(i);
			}
			if (emitting)
			{
				float emitTime = deltaTime;
				playTime += deltaTime;
				if (!looping && playTime >= durationValue)
				{
					emitTime -= playTime - durationValue;
					emitting = false;
				}
				emitCarry += Mathf.Max(0f, rate.Evaluate()) * emitTime;
				int n = (int)emitCarry;
				emitCarry -= n;
				Emit(n);
			}
			playing = playing && (emitting || lifeLeft.Count > 0);
		}
	}
}
