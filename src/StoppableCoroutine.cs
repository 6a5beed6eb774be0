using System.Collections;

namespace TelraTia.Extensions
{
	/// <summary>
	/// A coroutine that can be stopped on its own (StartStoppableCoroutine runs it on a MonoBehaviour).
	/// A pausable one holds while PauseManager.Instance.IsPaused.
	/// </summary>
	public class StoppableCoroutine
	{
		//*************//
		// Variables
		//*************//
		#region Variables

		private IEnumerator m_Routine;
		private bool m_IsPausable;
		private bool m_IsStopped = false;

		#endregion

		//*************//
		// Methods
		//*************//
		#region Methods

		public StoppableCoroutine(IEnumerator routine, bool isPausable)
		{
			m_Routine = routine;
			m_IsPausable = isPausable;
		}

		public void Stop()
		{
			m_IsStopped = true;
		}

		/// <summary>
		/// Steps the routine, passing on what it yields, until it ends or is stopped.
		/// </summary>
		public IEnumerator Run()
		{
			while (!m_IsStopped)
			{
				if (m_IsPausable && PauseManager.Instance.IsPaused)
				{
					yield return null;
				}
				else if (m_Routine.MoveNext())
				{
					yield return m_Routine.Current;
				}
				else
				{
					yield break;
				}
			}
		}

		#endregion
	}
}
