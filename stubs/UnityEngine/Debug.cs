// Stand-in for UnityEngine.Debug and UnityEngine.Gizmos (Unity 4 API): log lines go to Debug.Logged (standard
// output unless the host or a test puts another handler there, or null); gizmos draw nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// Stand-in only: receives each log line.
		public static Action<string> Logged = Console.WriteLine;

		public static void Log(object message) { Write(message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }

		private static void Write(object line)
		{
			if (Logged != null)
			{
				Logged(Convert.ToString(line));
			}
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
