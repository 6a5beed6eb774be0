// Stand-in for UnityEngine.Time (Unity 4 API): frame time, advanced by Engine.Step with a fixed step.
namespace UnityEngine
{
	public static class Time
	{
		internal static double m_Time;
		private static int m_FrameCount;

		public static float time { get { return (float)m_Time; } }
		public static float deltaTime { get { return Engine.TimeStep; } }
		public static int frameCount { get { return m_FrameCount; } }

		internal static void NextFrame()
		{
			m_FrameCount++;
			m_Time += Engine.TimeStep;
		}

		internal static void Reset()
		{
			m_FrameCount = 0;
			m_Time = 0;
		}
	}
}
