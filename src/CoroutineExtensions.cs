using UnityEngine;
using System.Collections;

namespace TelraTia.Extensions
{
	public static class CoroutineExtensions
	{
		/// <summary>
		/// Starts the routine on the behaviour as a coroutine that can be stopped alone;
		/// a pausable one holds while the game is paused.
		/// </summary>
		public static StoppableCoroutine StartStoppableCoroutine(this MonoBehaviour behaviour, IEnumerator routine, bool isPausable = false)
		{
			StoppableCoroutine coroutine = new StoppableCoroutine(routine, isPausable);
			behaviour.StartCoroutine(coroutine.Run());
			return coroutine;
		}
	}
}
