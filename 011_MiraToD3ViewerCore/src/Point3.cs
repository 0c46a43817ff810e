/*
 * Holds three floats, with in-place normalization and component-wise addition.
 */
namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// 3 次元の座標 (float) を表します。頂点・法線バッファの要素です。
	/// </summary>
	public struct Point3F
	{
		public float X;
		public float Y;
		public float Z;

		public Point3F(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		/// <summary>長さを 1 にします。長さ 0 のときは変えません。</summary>
		public void Normalize()
		{
			float length = (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);
			// An exact zero length leaves the vector as it is instead of dividing into NaN;
			// (3,4,0) becomes (0.6,0.8,0).
			if (length != 0f)
			{
				X /= length;
				Y /= length;
				Z /= length;
			}
		}

		public static Point3F operator +(Point3F a, Point3F b)
		{
			return new Point3F(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
		}
	}
}
