// Stand-in for UnityEngine.Animation and UnityEngine.AnimationClip (Unity 4 legacy animation API). Nothing moves:
// playing a clip takes its length, and the clip's animation events are sent by name (SendMessage) to the object
// when their time comes. Clips play once; Engine.Step advances them after the coroutines, before LateUpdate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public sealed class AnimationClip : Object
	{
		private float m_Length;
		internal List<AnimationEvent> m_Events = new List<AnimationEvent>();

		// Stand-in only: a clip of that name and length (seconds).
		public AnimationClip(string name, float length)
		{
			this.name = name;
			m_Length = length;
		}

		public float length { get { return m_Length; } }

		public void AddEvent(AnimationEvent evt)
		{
			m_Events.Add(evt);
		}
	}

	public class Animation : Behaviour
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		internal static List<Animation> m_Playing = new List<Animation>();

		private AnimationClip m_Clip;
		private Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
		[NonSerialized] private AnimationClip m_Current;
		[NonSerialized] private float m_Time;
		#endregion

		// The default clip (Play()).
		public AnimationClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				if (value != null && !m_Clips.ContainsKey(value.name))
				{
					m_Clips[value.name] = value;
				}
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_Clips[newName] = clip;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationClip found;
			return m_Clips.TryGetValue(name, out found) ? found : null;
		}

		public bool Play()
		{
			return m_Clip != null && Play(m_Clip);
		}

		public bool Play(string animation)
		{
			AnimationClip found = GetClip(animation);
			if (found == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found! (" + name + ")");
				return false;
			}
			return Play(found);
		}

		// A clip that is playing goes on; another one starts from its beginning.
		private bool Play(AnimationClip clip)
		{
			if (m_Current != clip)
			{
				m_Current = clip;
				m_Time = 0f;
				if (!m_Playing.Contains(this))
				{
					m_Playing.Add(this);
				}
			}
			return true;
		}

		public void Stop()
		{
			m_Current = null;
			m_Playing.Remove(this);
		}

		// One frame of every playing animation: the events passed are sent, a clip at its end stops.
		internal static void TickAll()
		{
			foreach (Animation animation in m_Playing.ToArray())
			{
				if (animation.m_Destroyed || animation.m_Current == null)
				{
					m_Playing.Remove(animation);
				}
				else if (animation.enabled && animation.gameObject.m_Live)
				{
					animation.Tick();
				}
			}
		}

		private void Tick()
		{
			AnimationClip current = m_Current;
			float from = m_Time, to = m_Time + Time.deltaTime;
			bool end = to >= current.length;
			if (end)
			{
				Stop();
			}
			else
			{
				m_Time = to;
			}
			foreach (AnimationEvent evt in current.m_Events.ToArray())
			{
				if (evt.time >= from && (evt.time < to || (end && evt.time <= current.length)) && !m_Destroyed)
				{
					gameObject.SendMessage(evt.functionName);
				}
			}
		}

		internal override void TearDown()
		{
			base.TearDown();
			Stop();
		}
	}
}
