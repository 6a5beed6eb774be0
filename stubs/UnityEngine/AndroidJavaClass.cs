// Stand-in for UnityEngine.AndroidJavaClass (Unity 4 API, the Android JNI bridge):
// CallStatic goes to the stand-in of the named native plugin, registered with AndroidJavaClass.RegisterPlugin;
// a class with no plugin registered is logged, not an error.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		private static Dictionary<string, System.Func<string, object[], object>> m_Plugins = new Dictionary<string, System.Func<string, object[], object>>();
		private string m_ClassName;
		#endregion

		public AndroidJavaClass(string className) { m_ClassName = className; }

		public void CallStatic(string methodName, params object[] args)
		{
			System.Func<string, object[], object> plugin;
			if (m_Plugins.TryGetValue(m_ClassName, out plugin))
			{
				plugin(methodName, args ?? new object[0]);
				return;
			}
			Debug.Log(string.Format("AndroidJavaClass {0}: no plugin, {1} ignored", m_ClassName, methodName));
		}

		//*************//
		// Plugins (stand-in only)
		//*************//
		#region Plugins
		// callStatic(methodName, args) receives every CallStatic on the class className (its result is not used).
		public static void RegisterPlugin(string className, System.Func<string, object[], object> callStatic) { m_Plugins[className] = callStatic; }
		#endregion
	}
}
