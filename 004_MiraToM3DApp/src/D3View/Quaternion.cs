/*
 * Quaternion made of a vector part and a scalar part T, used to rotate a point about an axis
 * through the origin.
 */
using MiraTo.D2Model.Roi;


namespace MiraTo.M3DApp.D3View
{
	internal class Quaternion
	{
		private Point3D vector;
		private double t;

		public Quaternion()
		{
		}

		public Quaternion(Point3D _vector, double _t)
			: this(_vector.X, _vector.Y, _vector.Z, _t)
		{
		}

		public Quaternion(double _x, double _y, double _z, double _t)
		{
			vector = new Point3D(_x, _y, _z);
			t = _t;
		}

		#region properties
		public Point3D Vector
		{
			set
			{
				vector = value;
			}

			get
			{
				return vector;
			}
		}

		public double T
		{
			set
			{
				t = value;
			}
			get
			{
				return t;
			}
		}
		#endregion


		/// <summary>
		/// Product computed as vL·tR + vR·tL + vL×vR for the vector part and tL·tR − vL·vR for the
		/// scalar part. The cross term makes the order of operands matter.
		/// </summary>
		public static Quaternion Multiple(Quaternion _left, Quaternion _right)
		{
			Point3D vecLeft = _left.Vector;
			Point3D vecRight = _right.Vector;
			double tLeft = _left.T;
			double tRight = _right.T;

			return new Quaternion(vecLeft.Multiple(tRight) + vecRight.Multiple(tLeft) + Point3D.CrossProduct(vecLeft, vecRight),
												tLeft * tRight - Point3D.DotProduct(vecLeft, vecRight));
		}

		/// <summary>
		/// Builds the unit quaternion for half the angle and its conjugate, wraps the point as a
		/// quaternion with zero scalar part, and returns the vector part of conjugate × point ×
		/// rotation.
		/// </summary>
		public static Point3D Rotate(Point3D _point, Point3D _axis, double _angle)
		{
			_axis.Normalize();

			double s = _angle / 2;

			//回転をかける順番によってクオータニオンの順番が変わることに注意する
			//対象の点を左から、回転軸を右からかける
			Quaternion quaternionQ = new Quaternion(_axis.X * System.Math.Sin(s), _axis.Y * System.Math.Sin(s), _axis.Z * System.Math.Sin(s), System.Math.Cos(s));
			Quaternion quaternionQReverse = new Quaternion(-_axis.X * System.Math.Sin(s), -_axis.Y * System.Math.Sin(s), -_axis.Z * System.Math.Sin(s), System.Math.Cos(s));
			Quaternion quaternionP = new Quaternion(_point, 0);

			return Multiple(Multiple(quaternionQReverse, quaternionP), quaternionQ).Vector;
		}
	}
}
