// Stand-in for UnityEngine.MonoBehaviour (Unity 4 API): the base of the game's scripts. The engine calls its
// messages by name (private too, the most-derived declaration): Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable, OnDestroy, and OnApplicationFocus/Pause/Quit as the host sends them; see Engine. Coroutines run in
// Engine.Step.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		[NonSerialized] internal bool m_Awoken;
		[NonSerialized] internal bool m_Started;
		[NonSerialized] private bool m_OnEnableCalled;
		#endregion

		// Awake, Start, Update... are due: awake, enabled, on a live object.
		internal bool IsRunning { get { return m_Awoken && enabled && !m_Destroying && !m_Destroyed && gameObject.m_Live; } }

		//*************//
		// Lifecycle
		//*************//
		#region Lifecycle
		// The object became live (or this was added to a live object).
		internal void Activate()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				Engine.Call(this, "Awake");
			}
			OnEnabledChanged();
		}

		// The object is no longer live: OnDisable, and its coroutines stop.
		internal void Deactivate()
		{
			OnEnabledChanged();
			StopAllCoroutines();
		}

		internal override void OnEnabledChanged()
		{
			bool on = enabled && m_Awoken && !m_Destroying && gameObject.m_Live;
			if (on != m_OnEnableCalled)
			{
				m_OnEnableCalled = on;
				Engine.Call(this, on ? "OnEnable" : "OnDisable");
			}
		}

		internal override void TearDown()
		{
			m_Destroying = true;
			OnEnabledChanged();
			StopAllCoroutines();
			if (m_Awoken)
			{
				Engine.Call(this, "OnDestroy");
			}
		}
		#endregion

		//*************//
		// Coroutines
		//*************//
		#region Coroutines
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutine.Start(this, routine, null);
		}

		// The method of that name returning an IEnumerator (private too).
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = Engine.FindMethod(GetType(), methodName, 0);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started! (" + name + ")");
				return null;
			}
			IEnumerator routine = (IEnumerator)method.Invoke(this, null);
			return Coroutine.Start(this, routine, methodName);
		}

		// The coroutines started by that method name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in Engine.m_Coroutines)
			{
				if ((object)coroutine.m_Owner == this && coroutine.m_MethodName == methodName)
				{
					coroutine.Stop();
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in Engine.m_Coroutines)
			{
				if ((object)coroutine.m_Owner == this)
				{
					coroutine.Stop();
				}
			}
		}
		#endregion
	}
}
