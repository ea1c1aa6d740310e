// Engine stand-in: legacy Animation and Animator as state. A placeholder clip is 0 s long, so a
// clip played once ends on the next animation step.
using System;
using System.Collections.Generic;
using System.Linq;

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

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1
	}

	public sealed class AnimationClip : Object
	{
		public float length
		{
			get { return 0f; }
		}

		public WrapMode wrapMode;
	}

	public sealed class AnimationState
	{
		internal AnimationClip clip;
		internal bool playing;
		public string name;
		public float speed = 1;
		public float time;
		public int layer;
		public WrapMode wrapMode;

		public float length
		{
			get { return clip == null ? 0 : clip.length; }
		}

		public float normalizedTime
		{
			get { return length > 0 ? time / length : (time > 0 ? 1 : 0); }
			set { time = value * length; }
		}

		public bool enabled
		{
			get { return playing; }
			set { playing = value; }
		}
	}

	public sealed class Animation : Behaviour
	{
		static readonly List<Animation> animations = new List<Animation>();

		public AnimationClip clip;
		public bool playAutomatically = true;
		public bool animatePhysics;
		public AnimationCullingType cullingType;
		[NonSerialized] readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get { return states.FirstOrDefault(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return states.Any(s => s.playing); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = this[newName];
			if (state == null)
				states.Add(state = new AnimationState { name = newName });
			state.clip = clip;
			state.wrapMode = clip.wrapMode;
		}

		public AnimationClip GetClip(string name)
		{
			return this[name]?.clip;
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			if (this[clip.name] == null)
				AddClip(clip, clip.name);
			return Play(clip.name);
		}

		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState other in states)
			{
				if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer))
					other.playing = false;
			}
			if (!state.playing)
				state.time = state.speed < 0 ? state.length : 0;
			state.playing = true;
			if (!animations.Contains(this))
				animations.Add(this);
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			// Switches at once, ignoring fadeLength; Unity blends the clips over that many
			// seconds.
			Play(animation, mode);
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.playing;
		}

		public void Stop()
		{
			foreach (AnimationState state in states)
			{
				state.playing = false;
				state.time = 0;
			}
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.playing = false;
				state.time = 0;
			}
		}

		public void Rewind(string name)
		{
			AnimationState state = this[name];
			if (state != null)
				state.time = 0;
		}

		/// <summary>
		/// Does nothing here; Unity's Sample applies the current states' poses to the object.
		/// </summary>
		public void Sample()
		{
		}

		/// <summary>
		/// The clips that are playing, for the host's screen.
		/// </summary>
		internal string Describe()
		{
			return string.Join(", ", states.Where(s => s.playing).Select(s => s.name));
		}

		internal static void TickAll()
		{
			animations.RemoveAll(a => a.destroyed);
			foreach (Animation a in animations.ToArray())
			{
				if (!a.isActiveAndEnabled && a.cullingType != AnimationCullingType.AlwaysAnimate)
					continue;
				if (!a.gameObject.activeInHierarchy)
					continue;
				foreach (AnimationState s in a.states.Where(s => s.playing))
				{
					// Only state times advance; no property of the object is animated, unlike
					// Unity.
					s.time += Time.deltaTime * s.speed;
					bool ended = s.speed >= 0 ? s.time >= s.length : s.time <= 0;
					if (!ended)
						continue;
					if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong)
						s.time = s.length > 0 ? s.time % s.length : 0;
					else if (s.wrapMode != WrapMode.ClampForever)
					{
						s.playing = false;
						s.time = 0;
					}
				}
			}
		}
	}

	public sealed class Animator : Behaviour
	{
		[NonSerialized] string lastTrigger;
		[NonSerialized] readonly SortedDictionary<string, int> integers = new SortedDictionary<string, int>();

		public void SetTrigger(string name)
		{
			// Only the last trigger name is kept and no state machine runs, so nothing changes
			// state as it would in Unity's Animator.
			lastTrigger = name;
		}

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}

		/// <summary>
		/// The parameters that were set and the last trigger, for the host's screen.
		/// </summary>
		internal string Describe()
		{
			string parameters = string.Concat(integers.Select(p => " " + p.Key + "=" + p.Value));
			return lastTrigger == null ? parameters : parameters + " trigger " + lastTrigger;
		}
	}
}
