using System;

namespace MiraTo.D2Model.Roi
{
	/// <summary>
	/// 3 次元の座標 (double) を表します。値型なので、渡した先での変更は呼び出し元に及びません。
	/// </summary>
	public struct Point3D
	{
		public double X;
		public double Y;
		public double Z;

		public Point3D(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		/// <summary>座標が無いことを表す値です (各成分が NaN)。</summary>
		public static readonly Point3D Empty = new Point3D(double.NaN, double.NaN, double.NaN);

		public bool IsEmpty
		{
			get { return double.IsNaN(X) && double.IsNaN(Y) && double.IsNaN(Z); }
		}

		/// <summary>原点からの長さです。</summary>
		public double Length
		{
			get { return Math.Sqrt(X * X + Y * Y + Z * Z); }
		}

		/// <summary>各成分を value 倍した座標を返します。</summary>
		public Point3D Multiple(double value)
		{
			return new Point3D(X * value, Y * value, Z * value);
		}

		/// <summary>長さを 1 にします。長さ 0 のときは変えません。</summary>
		public void Normalize()
		{
			double length = Length;
			if (length != 0.0)
			{
				X /= length;
				Y /= length;
				Z /= length;
			}
		}

		public static Point3D CrossProduct(Point3D v1, Point3D v2)
		{
			return new Point3D(v1.Y * v2.Z - v1.Z * v2.Y, v1.Z * v2.X - v1.X * v2.Z, v1.X * v2.Y - v1.Y * v2.X);
		}

		public static double DotProduct(Point3D v1, Point3D v2)
		{
			return v1.X * v2.X + v1.Y * v2.Y + v1.Z * v2.Z;
		}

		public static Point3D operator +(Point3D a, Point3D b)
		{
			return new Point3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
		}

		public static Point3D operator -(Point3D a, Point3D b)
		{
			return new Point3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		}

		public override string ToString()
		{
			return string.Format("({0}, {1}, {2})", X, Y, Z);
		}
	}
}
