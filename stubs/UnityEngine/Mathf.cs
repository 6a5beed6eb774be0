// Stand-in for UnityEngine.Mathf (Unity 4 API): float maths as Unity defines it.
namespace UnityEngine
{
	public struct Mathf
	{
		public const float PI = 3.14159274f;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
		public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Repeat(float t, float length) { return t - (float)System.Math.Floor(t / length) * length; }
		public static float LerpAngle(float a, float b, float t) { float d = Repeat(b - a, 360f); return a + (d > 180f ? d - 360f : d) * Clamp01(t); }
		public static int RoundToInt(float f) { return (int)System.Math.Round(f); }
		public static int CeilToInt(float f) { return (int)System.Math.Ceiling(f); }
	}
}
