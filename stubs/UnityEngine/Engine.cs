// Stand-in only (not Unity API): the player loop that the host and the tests advance a frame at a time, and the
// calls of the scripts' messages by name. Exceptions thrown by game code inside a message or a coroutine are logged
// (Debug.LogError) and kept in Engine.Exceptions, and the loop goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		private const BindingFlags METHODS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The duration of a frame (Time.deltaTime).
		public static float TimeStep = 1f / 30f;
		// While true, new GameObjects (and clones) are assets, as prefabs are: outside the scene, no lifecycle.
		public static bool AssetMode = false;
		// The exceptions that game code threw inside messages and coroutines since the last Reset.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static List<MonoBehaviour> m_Behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> m_Coroutines = new List<Coroutine>();
		internal static bool m_InStep;
		internal static bool m_EndOfFrame;
		private static List<Object> m_PendingDestroys = new List<Object>();
		private static Dictionary<string, MethodInfo> m_Methods = new Dictionary<string, MethodInfo>();
		#endregion

		//*************//
		// Player loop
		//*************//
		#region Player loop
		// One frame: Start of the new scripts, Update, coroutines, animations, LateUpdate, end-of-frame coroutines,
		// then the objects destroyed during the frame go.
		public static void Step()
		{
			m_InStep = true;
			m_EndOfFrame = false;
			Time.NextFrame();
			Input.NextFrame();
			bool started = true;
			while (started)
			{
				started = false;
				foreach (MonoBehaviour behaviour in m_Behaviours.ToArray())
				{
					if (!behaviour.m_Started && behaviour.IsRunning)
					{
						behaviour.m_Started = true;
						started = true;
						Call(behaviour, "Start");
					}
				}
			}
			CallRunning("Update");
			ResumeCoroutines(false);
			Animation.TickAll();
			CallRunning("LateUpdate");
			m_EndOfFrame = true;
			ResumeCoroutines(true);
			while (m_PendingDestroys.Count > 0)
			{
				Object[] pending = m_PendingDestroys.ToArray();
				m_PendingDestroys.Clear();
				foreach (Object obj in pending)
				{
					Object.DestroyImmediate(obj);
				}
			}
			m_Behaviours.RemoveAll(b => b.m_Destroyed);
			m_Coroutines.RemoveAll(c => c.m_Done);
			m_InStep = false;
		}

		// Destroys every object of the scene at once (registered assets stay), and resets time, input and Exceptions.
		public static void Reset()
		{
			foreach (GameObject root in GameObject.m_Roots.ToArray())
			{
				Object.DestroyImmediate(root);
			}
			GameObject.m_Roots.Clear();
			m_PendingDestroys.Clear();
			m_Coroutines.Clear();
			m_Behaviours.RemoveAll(b => b.m_Destroyed);
			Animation.m_Playing.Clear();
			AssetMode = false;
			m_InStep = false;
			Time.Reset();
			Input.Reset();
			Exceptions.Clear();
		}

		private static void CallRunning(string message)
		{
			foreach (MonoBehaviour behaviour in m_Behaviours.ToArray())
			{
				if (behaviour.m_Started && behaviour.IsRunning)
				{
					Call(behaviour, message);
				}
			}
		}

		private static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine coroutine in m_Coroutines.ToArray())
			{
				if (!coroutine.m_Done && coroutine.IsReady(endOfFrame))
				{
					coroutine.Resume();
				}
			}
		}

		internal static void ScheduleDestroy(Object obj)
		{
			if (!m_PendingDestroys.Contains(obj))
			{
				m_PendingDestroys.Add(obj);
			}
		}
		#endregion

		//*************//
		// Messages
		//*************//
		#region Messages
		// The method of that name and parameter count, private too, declared by the most-derived type.
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			string key = type.FullName + ":" + name + ":" + parameterCount;
			MethodInfo found;
			if (!m_Methods.TryGetValue(key, out found))
			{
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo method in t.GetMethods(METHODS))
					{
						if (method.Name == name && method.GetParameters().Length == parameterCount && !method.IsGenericMethodDefinition)
						{
							found = method;
							break;
						}
					}
				}
				m_Methods[key] = found;
			}
			return found;
		}

		// A lifecycle message (Start may be a coroutine).
		internal static void Call(MonoBehaviour target, string message)
		{
			MethodInfo method = FindMethod(target.GetType(), message, 0);
			if (method != null)
			{
				object result = Invoke(target, method, null);
				if (result is IEnumerator)
				{
					target.StartCoroutine((IEnumerator)result);
				}
			}
		}

		// SendMessage: the method with one parameter when a value is given and fits, else the one without.
		internal static bool Send(Component target, string name, object value)
		{
			MethodInfo withValue = FindMethod(target.GetType(), name, 1);
			MethodInfo without = FindMethod(target.GetType(), name, 0);
			if (withValue != null && (without == null || (value != null && withValue.GetParameters()[0].ParameterType.IsInstanceOfType(value))))
			{
				Invoke(target, withValue, new object[] { value });
				return true;
			}
			if (without != null)
			{
				Invoke(target, without, null);
				return true;
			}
			return false;
		}

		// An application message (OnApplicationFocus, OnApplicationPause, OnApplicationQuit) to the active scripts that declare it.
		public static void SendToAll(string message, object value)
		{
			foreach (MonoBehaviour behaviour in m_Behaviours.ToArray())
			{
				if (behaviour.IsRunning)
				{
					Send(behaviour, message, value);
				}
			}
		}

		private static object Invoke(object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Report(e);
				return null;
			}
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}
		#endregion
	}
}
