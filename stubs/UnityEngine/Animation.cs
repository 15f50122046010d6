// Stands in for the Unity engine's animation, particle and audio parts. Nothing is drawn or heard
// here: the components keep their state, a played clip or particle system runs out on the game
// clock, and AnimationCurve evaluates for real.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public struct Keyframe
	{
		internal float time;
		internal float value;
		internal float inTangent;
		internal float outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		readonly Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
			Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
		}

		public int length { get { return m_Keys.Length; } }

		// Cubic Hermite between the keys around the time, clamped outside them.
		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			Keyframe last = m_Keys[m_Keys.Length - 1];
			if (time >= last.time) return last.value;
			int i = 1;
			while (m_Keys[i].time < time) i++;
			Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
			if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value;
			return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * m1;
		}
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		internal float time;
		internal AnimationClip clip;
		internal WrapMode wrapMode;
		float length { get { return clip == null ? 0f : clip.length; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	// Clips are engine data that is not written: a clip asked for by name is there, blank.
	public class Animation : Behaviour, IEnumerable
	{
		// An animation of a prefab carries its clip (blank here: it runs for no time).
		public AnimationClip clip = new AnimationClip();
		public WrapMode wrapMode;
		[NonSerialized]
		readonly List<AnimationState> m_States = new List<AnimationState>();
		[NonSerialized]
		float m_PlayStart = -1f;
		[NonSerialized]
		AnimationState m_Playing;

		AnimationState StateFor(string name, AnimationClip c)
		{
			foreach (AnimationState s in m_States) if (s.name == name) return s;
			if (c == null)
			{
				c = new AnimationClip();
				c.name = name;
			}
			AnimationState n = new AnimationState { clip = c, name = name, wrapMode = wrapMode };
			m_States.Add(n);
			return n;
		}

		public AnimationState this[string name] { get { return StateFor(name, null); } }

		public bool Play()
		{
			if (clip == null) return false;
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			m_Playing = StateFor(animation, clip != null && clip.name == animation ? clip : null);
			m_Playing.time = 0f;
			m_PlayStart = Time.time;
			return true;
		}

		// Playing until the clip has run its length at the state's speed (forever when it loops).
		public bool isPlaying
		{
			get
			{
				if (m_Playing == null || m_PlayStart < 0f) return false;
				WrapMode w = m_Playing.wrapMode != WrapMode.Default ? m_Playing.wrapMode : wrapMode;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				return m_Playing.time + (Time.time - m_PlayStart) * Math.Abs(m_Playing.speed) < m_Playing.clip.length;
			}
		}

		public IEnumerator GetEnumerator()
		{
			if (clip != null) StateFor(clip.name, clip);
			return m_States.ToArray().GetEnumerator();
		}
	}

	public class AudioListener : Behaviour
	{
	}

	public class Animator : Behaviour
	{
	}

	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		[NonSerialized]
		float m_PlayStart = -1f;

		// The time into the current cycle.
		public float time
		{
			get
			{
				if (m_PlayStart < 0f) return 0f;
				float t = Time.time - m_PlayStart;
				return loop ? (duration > 0f ? t % duration : 0f) : Math.Min(t, duration);
			}
			set { m_PlayStart = Time.time - value; }
		}

		public void Play() { m_PlayStart = Time.time; }
	}

	public struct Particle
	{
		public Vector3 position;
		public float energy;
		public float startEnergy;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool useWorldSpace;
		[NonSerialized]
		Particle[] m_Particles = new Particle[0];

		// No particles are simulated here, so there are only the ones that were set.
		public Particle[] particles
		{
			get { return (Particle[])m_Particles.Clone(); }
			set { m_Particles = value == null ? new Particle[0] : (Particle[])value.Clone(); }
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		[NonSerialized]
		float m_PlayStart = -1f;

		public void Play() { m_PlayStart = Time.time; }
		public void Stop() { m_PlayStart = -1f; }

		// Playing until the clip has run its length (forever when it loops).
		public bool isPlaying
		{
			get { return m_PlayStart >= 0f && clip != null && (loop || Time.time - m_PlayStart < clip.length); }
		}
	}
}
