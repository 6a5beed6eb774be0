// Stand-in for UnityEngine.Random (Unity 4 API).
namespace UnityEngine
{
	public sealed class Random
	{
		private static System.Random m_Generator = new System.Random(System.Environment.TickCount);

		// Seeds the generator (Unity 4): the same seed gives the same numbers, for repeatable runs.
		public static int seed { set { m_Generator = new System.Random(value); } }

		// In [0, 1], both ends included.
		public static float value { get { return (float)(m_Generator.Next(0, 16777217) / 16777216.0); } }

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max excluded; min when max <= min.
		public static int Range(int min, int max) { return max > min ? m_Generator.Next(min, max) : min; }
	}
}
