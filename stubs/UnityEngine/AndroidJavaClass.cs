// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass (Unity 4 API, the Android JNI bridge):
// CallStatic goes to the stand-in of the named native plugin, registered with AndroidJavaClass.RegisterPlugin;
// a class with no plugin registered is logged, not an error.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		private static Dictionary<string, System.Func<string, object[], object>> m_Plugins = new Dictionary<string, System.Func<string, object[], object>>();
		private string m_ClassName;
		#endregion

		public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

		public void CallStatic(string methodName, params object[] args) { Dispatch(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			object result = Dispatch(methodName, args);
			return result is T ? (T)result : default(T);
		}

		//*************//
		// Plugins (stand-in only)
		//*************//
		#region Plugins
		// callStatic(methodName, args) receives every CallStatic on the class className; it returns the call's result (or null).
		public static void RegisterPlugin(string className, System.Func<string, object[], object> callStatic) { m_Plugins[className] = callStatic; }
		public static void UnregisterPlugin(string className) { m_Plugins.Remove(className); }
		#endregion

		private object Dispatch(string methodName, object[] args)
		{
			System.Func<string, object[], object> plugin;
			if (m_Plugins.TryGetValue(m_ClassName, out plugin))
			{
				return plugin(methodName, args ?? new object[0]);
			}
			Debug.Log(string.Format("AndroidJavaClass {0}: no plugin, {1} ignored", m_ClassName, methodName));
			return null;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
