// Stand-in for UnityEngine.Random (Unity's static random source; a System.Random underneath).
namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed = System.Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);

		public static int seed { get => s_Seed; set => InitState(value); }
		public static void InitState(int seed) { s_Seed = seed; s_Rng = new System.Random(seed); }

		// In [0, 1], both ends included, as in Unity.
		public static float value => s_Rng.Next(0x1000001) / (float)0x1000000;
		public static float Range(float min, float max) => min + (max - min) * value;
		// max is excluded; for min > max the result lies in (max, min], as in Unity.
		public static int Range(int min, int max)
		{
			if (min < max) return (int)(min + s_Rng.NextInt64((long)max - min));
			if (min > max) return (int)(min - s_Rng.NextInt64((long)min - max));
			return min;
		}
		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = (float)(s_Rng.NextDouble() * 2.0 * System.Math.PI), r = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r);
			}
		}
		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), angle = (float)(s_Rng.NextDouble() * 2.0 * System.Math.PI), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r, z);
			}
		}
		// Uniform over all rotations (Shoemake's method).
		public static Quaternion rotation
		{
			get
			{
				double u1 = s_Rng.NextDouble(), u2 = s_Rng.NextDouble() * 2.0 * System.Math.PI, u3 = s_Rng.NextDouble() * 2.0 * System.Math.PI;
				double a = System.Math.Sqrt(1.0 - u1), b = System.Math.Sqrt(u1);
				return new Quaternion((float)(a * System.Math.Sin(u2)), (float)(a * System.Math.Cos(u2)), (float)(b * System.Math.Sin(u3)), (float)(b * System.Math.Cos(u3)));
			}
		}
	}
}
