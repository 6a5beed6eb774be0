using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;

namespace LandanoStudios.Extensions
{
	public static class LandanoExtensions
	{
		/// <summary>
		/// Same as TelraTia.Extensions' StartStoppableCoroutine, for the files that import this namespace.
		/// </summary>
		public static StoppableCoroutine StartStoppableCoroutine(this MonoBehaviour behaviour, IEnumerator routine, bool isPausable = false)
		{
			return CoroutineExtensions.StartStoppableCoroutine(behaviour, routine, isPausable);
		}

		/// <summary>
		/// True when the dictionary holds the key with that value.
		/// </summary>
		public static bool ValueEquals(this Dictionary<string, object> dictionary, string key, object value)
		{
			object storedValue;
			return dictionary.TryGetValue(key, out storedValue) && storedValue != null && storedValue.Equals(value);
		}
	}
}
