// Stand-in for UnityEngine.Coroutine and the yield instructions (Unity 4 API). A coroutine runs at once up to its
// first yield, then in Engine.Step: `yield return null` (or any other value) resumes the next frame after Update,
// WaitForSeconds once Time.time has reached its end, WaitForEndOfFrame at the end of the frame, a Coroutine when
// that one is done; a yielded IEnumerator runs nested, inline. An exception ends the coroutine and is reported.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public sealed class Coroutine
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		private enum eWait { FRAME, SECONDS, END_OF_FRAME, COROUTINE }

		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal bool m_Done;
		private Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		private eWait m_Wait;
		private int m_WaitFrame;
		private double m_WaitUntil;
		private Coroutine m_WaitFor;
		#endregion

		private Coroutine() { }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.m_Live || owner.m_Destroying)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine();
			coroutine.m_Owner = owner;
			coroutine.m_MethodName = methodName;
			coroutine.m_Stack.Push(routine);
			Engine.m_Coroutines.Add(coroutine);
			coroutine.Resume();
			return coroutine;
		}

		internal void Stop()
		{
			m_Done = true;
			m_Stack.Clear();
		}

		internal bool IsReady(bool endOfFrame)
		{
			switch (m_Wait)
			{
				case eWait.END_OF_FRAME: return endOfFrame && Time.frameCount >= m_WaitFrame;
				case eWait.SECONDS: return !endOfFrame && Time.frameCount > m_WaitFrame && Time.m_Time >= m_WaitUntil - 1E-05;
				case eWait.COROUTINE: return !endOfFrame && m_WaitFor.m_Done;
				default: return !endOfFrame && Time.frameCount > m_WaitFrame;
			}
		}

		// Runs up to the next yield (through nested IEnumerators) and notes what it waits for.
		internal void Resume()
		{
			while (!m_Done)
			{
				if (m_Stack.Count == 0)
				{
					// Done: the coroutines that wait for this one go on at once.
					Stop();
					foreach (Coroutine waiting in Engine.m_Coroutines.ToArray())
					{
						if (!waiting.m_Done && waiting.m_Wait == eWait.COROUTINE && waiting.m_WaitFor == this)
						{
							waiting.Resume();
						}
					}
					return;
				}
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Engine.Report(e);
					Stop();
					return;
				}
				if (m_Done)
				{
					return;
				}
				if (!moved)
				{
					m_Stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					m_Stack.Push((IEnumerator)current);
					continue;
				}
				m_WaitFrame = Time.frameCount;
				m_WaitFor = current as Coroutine;
				if (current is WaitForSeconds)
				{
					m_Wait = eWait.SECONDS;
					m_WaitUntil = Time.m_Time + ((WaitForSeconds)current).m_Seconds;
				}
				else if (current is WaitForEndOfFrame)
				{
					m_Wait = eWait.END_OF_FRAME;
					if (!Engine.m_InStep || Engine.m_EndOfFrame)
					{
						m_WaitFrame++;
					}
				}
				else
				{
					m_Wait = m_WaitFor != null ? eWait.COROUTINE : eWait.FRAME;
				}
				return;
			}
		}
	}
}
