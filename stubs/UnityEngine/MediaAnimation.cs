// Stand-in for the game engine (UnityEngine): Animation and AudioSource play time, advanced lazily from Time.time (nothing is drawn or heard).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public partial class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	/// <summary>One clip of an Animation. While enabled, time = anchor time + (Time.time - anchor clock) * speed.</summary>
	public partial class AnimationState
	{
		internal Animation m_Animation;
		public string name;
		public AnimationClip clip;
		public WrapMode wrapMode;
		bool m_Playing;
		float m_Time, m_Clock, m_Speed = 1f;

		public float length { get { return clip != null ? clip.length : 0f; } }

		WrapMode effectiveWrap
		{
			get
			{
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : m_Animation != null ? m_Animation.wrapMode : WrapMode.Default;
				return w == WrapMode.Default ? WrapMode.Once : w;
			}
		}

		float current { get { return m_Playing ? m_Time + (Time.time - m_Clock) * m_Speed : m_Time; } }

		/// <summary>A clip that plays once stops at its end and rewinds.</summary>
		void Sync()
		{
			if (!m_Playing || effectiveWrap != WrapMode.Once) return;
			float t = current;
			if (m_Speed >= 0 ? t >= length : t <= 0) { m_Playing = false; m_Time = 0f; }
		}
		void Anchor(float t) { m_Time = t; m_Clock = Time.time; }

		public float time { get { Sync(); return current; } set { Sync(); Anchor(value); } }
		public float speed { get { return m_Speed; } set { Sync(); Anchor(current); m_Speed = value; } }
		public bool enabled
		{
			get { Sync(); return m_Playing; }
			set { Sync(); Anchor(current); m_Playing = value; }
		}

		internal void Start() { Sync(); if (!m_Playing) { Anchor(0f); m_Playing = true; } }
		internal void Stop() { m_Playing = false; Anchor(0f); }

		public static implicit operator bool(AnimationState exists) { return exists != null; }
	}

	public partial class Animation : Behaviour
	{
		public WrapMode wrapMode;
		List<AnimationState> m_States = new List<AnimationState>();

		public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState { m_Animation = this, name = newName, clip = clip, wrapMode = clip.wrapMode });
		}

		/// <summary>Plays the clip of that name and stops the others; one already playing goes on. False when there is no such clip.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in m_States) if (s != state) s.Stop();
			state.Start();
			return true;
		}

		/// <summary>As Play: the fade itself is not modelled.</summary>
		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }
		public void CrossFade(string animation, float fadeLength)
		{
			if (!Play(animation)) Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
		}

		public void Stop() { foreach (AnimationState s in m_States) s.Stop(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.Stop(); }

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
	}

	public partial class AudioClip : Object
	{
		public int samples;
		public int frequency = 44100;
		public int channels = 1;
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
		public bool isReadyToPlay { get { return true; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	/// <summary>Play time advances with Time.time at pitch; without loop it stops at the clip's end and stays there until Play or Stop.</summary>
	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		bool m_Playing;
		float m_Time, m_Clock;

		void Sync()
		{
			if (!m_Playing || loop) return;
			float length = clip != null ? clip.length : 0f;
			if (m_Time + (Time.time - m_Clock) * pitch >= length) { m_Playing = false; m_Time = length; }
		}

		public bool isPlaying { get { Sync(); return m_Playing; } }
		public float time
		{
			get
			{
				Sync();
				float t = m_Playing ? m_Time + (Time.time - m_Clock) * pitch : m_Time;
				return loop && clip != null && clip.length > 0 ? t % clip.length : t;
			}
			set { Sync(); m_Time = value; m_Clock = Time.time; }
		}
		public int timeSamples
		{
			get { return clip != null ? Math.Min((int)(time * clip.frequency), clip.samples) : 0; }
			set { time = clip != null && clip.frequency > 0 ? (float)value / clip.frequency : 0f; }
		}

		public void Play() { m_Time = 0f; m_Clock = Time.time; m_Playing = clip != null; }
		public void Stop() { m_Playing = false; m_Time = 0f; }
	}

	public partial class AudioListener : Behaviour { }
}
