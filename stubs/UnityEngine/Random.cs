// Stand-in for UnityEngine.Random (Unity 4 API). Seedable through Random.seed (Unity 4) or Random.InitState,
// so that runs and tests can repeat.
namespace UnityEngine
{
	public sealed class Random
	{
		private static int m_Seed = System.Environment.TickCount;
		private static System.Random m_Generator = new System.Random(m_Seed);

		public static int seed
		{
			get { return m_Seed; }
			set { m_Seed = value; m_Generator = new System.Random(value); }
		}

		public static void InitState(int seed) { Random.seed = seed; }

		// In [0, 1], both ends included.
		public static float value { get { return (float)(m_Generator.Next(0, 16777217) / 16777216.0); } }

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max excluded; min when max <= min.
		public static int Range(int min, int max) { return max > min ? m_Generator.Next(min, max) : min; }
	}
}
