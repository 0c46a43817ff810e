/*
 * AffineMatrix stores a 4x4 double matrix in row-major order and starts as identity. It supports
 * products, axis rotations, transforming points with a perspective divide, and export in
 * column-major order for OpenGL. ModelView keeps three absolute angles and a translation matrix.
 * Every mutator stores its new state and then raises Change. The combined Matrix is rebuilt on
 * each read from the current translation and rotation, so it is never stale.
 */
using System;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// 4 行 4 列の同次変換行列です。[行, 列] で参照します。
	/// </summary>
	public class AffineMatrix
	{
		private readonly double[,] m_values = new double[4, 4];

		public AffineMatrix()
		{
			SetIdentity();
		}

		public double this[int row, int column]
		{
			get { return m_values[row, column]; }
			set { m_values[row, column] = value; }
		}

		/// <summary>
		/// Reads the same element as the indexer.
		/// </summary>
		public double Value(int row, int column)
		{
			return m_values[row, column];
		}

		public void SetIdentity()
		{
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					m_values[r, c] = (r == c) ? 1.0 : 0.0;
				}
			}
		}

		public void CopyTo(AffineMatrix dest)
		{
			// Array.Copy walks a 2D array in row-major order, so all 16 values land in dest's own
			// array. No storage is shared afterwards.
			Array.Copy(m_values, dest.m_values, 16);
		}

		/// <summary>
		/// Returns a new matrix. Applied to a column vector, a * b applies b first.
		/// </summary>
		public static AffineMatrix operator *(AffineMatrix a, AffineMatrix b)
		{
			AffineMatrix result = new AffineMatrix();
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					double sum = 0.0;
					for (int k = 0; k < 4; k++)
					{
						sum += a.m_values[r, k] * b.m_values[k, c];
					}
					result.m_values[r, c] = sum;
				}
			}
			return result;
		}

		/// <summary>軸 axis の回りに angle [rad] 回転する行列です。</summary>
		public static AffineMatrix GetRotateMatrix(Axis axis, double angle)
		{
			double cos = Math.Cos(angle);
			double sin = Math.Sin(angle);
			AffineMatrix matrix = new AffineMatrix();
			switch (axis)
			{
			case Axis.X:
				// A rotation about X changes only Y and Z. A positive angle turns +Y toward +Z.
				matrix[1, 1] = cos; matrix[1, 2] = -sin; matrix[2, 1] = sin; matrix[2, 2] = cos;
				break;
			case Axis.Y:
				matrix[0, 0] = cos; matrix[0, 2] = sin; matrix[2, 0] = -sin; matrix[2, 2] = cos;
				break;
			// Axis.Z and any other Axis value fall through to the Z rotation.
			default:
				matrix[0, 0] = cos; matrix[0, 1] = -sin; matrix[1, 0] = sin; matrix[1, 1] = cos;
				break;
			}
			return matrix;
		}

		/// <summary>点 (w = 1) を変換します。</summary>
		public Point3D Transform(Point3D point)
		{
			double[] v = new double[] { point.X, point.Y, point.Z, 1.0 };
			double[] o = new double[4];
			for (int r = 0; r < 4; r++)
			{
				o[r] = m_values[r, 0] * v[0] + m_values[r, 1] * v[1] + m_values[r, 2] * v[2] + m_values[r, 3] * v[3];
			}
			// The divide is skipped when w is 1, where it would change nothing, and when w is 0,
			// where it would divide by zero. For w = 0 the raw x, y and z are returned.
			if (o[3] != 0.0 && o[3] != 1.0)
			{
				return new Point3D(o[0] / o[3], o[1] / o[3], o[2] / o[3]);
			}
			return new Point3D(o[0], o[1], o[2]);
		}

		/// <summary>OpenGL (glMultMatrixd) に渡す列優先の 16 要素です。</summary>
		public double[] ToColumnMajor()
		{
			double[] result = new double[16];
			for (int c = 0; c < 4; c++)
			{
				for (int r = 0; r < 4; r++)
				{
					// Column c fills slots 4c to 4c+3, so the X translation at [0,3] ends up in
					// result[12].
					result[c * 4 + r] = m_values[r, c];
				}
			}
			return result;
		}
	}

	/// <summary>
	/// 3D ビューのモデルビュー変換 (X, Y, Z 軸回りの回転角 [rad] と平行移動) を保持します。
	/// Matrix は平行移動 × 回転 (Z・Y・X の順) です。値が変わるたびに Change を発生させます。
	/// </summary>
	public class ModelView
	{
		private double m_angleX;
		private double m_angleY;
		private double m_angleZ;
		private AffineMatrix m_rotateMatrix = new AffineMatrix();
		private AffineMatrix m_translateMatrix = new AffineMatrix();

		public event EventHandler Change;

		public double AngleX
		{
			get { return m_angleX; }
		}

		public double AngleY
		{
			get { return m_angleY; }
		}

		public double AngleZ
		{
			get { return m_angleZ; }
		}

		public AffineMatrix RotateMatrix
		{
			get { return m_rotateMatrix; }
		}

		/// <summary>[0,3], [1,3], [2,3] が X, Y, Z の平行移動量です。[2,3] は視点からの距離 (負) です。</summary>
		public AffineMatrix TranslateMatrix
		{
			get { return m_translateMatrix; }
		}

		public AffineMatrix Matrix
		{
			// The point is rotated first and then translated, because m_rotateMatrix is the
			// right-hand factor.
			get { return m_translateMatrix * m_rotateMatrix; }
		}

		public void Rotate(double angleX, double angleY)
		{
			Rotate(angleX, angleY, 0.0);
		}

		public void Rotate(double angleX, double angleY, double angleZ)
		{
			// The deltas are added to the stored angles, and the whole rotation is rebuilt from
			// them rather than multiplied onto the old matrix.
			RotateAbsolute(m_angleX + angleX, m_angleY + angleY, m_angleZ + angleZ);
		}

		public void RotateAbsolute(double angleX, double angleY, double angleZ)
		{
			m_angleX = angleX;
			m_angleY = angleY;
			m_angleZ = angleZ;
			// UpdateRotateMatrix assigns a new AffineMatrix, so a reference taken from
			// RotateMatrix before this call no longer follows the model view.
			UpdateRotateMatrix();
			OnChange();
		}

		public void Translate(double x, double y, double z)
		{
			// The deltas are added to the current translation column of m_translateMatrix.
			TranslateAbsolute(m_translateMatrix[0, 3] + x, m_translateMatrix[1, 3] + y, m_translateMatrix[2, 3] + z);
		}

		public void TranslateAbsolute(double x, double y, double z)
		{
			m_translateMatrix[0, 3] = x;
			m_translateMatrix[1, 3] = y;
			m_translateMatrix[2, 3] = z;
			OnChange();
		}

		public void ResetTranslateMatrixXY()
		{
			// Only X and Y return to 0. The Z distance from the viewpoint is kept.
			TranslateAbsolute(0.0, 0.0, m_translateMatrix[2, 3]);
		}

		/// <summary>回転も平行移動もない状態に戻します。</summary>
		public void Reset()
		{
			m_angleX = 0.0;
			m_angleY = 0.0;
			m_angleZ = 0.0;
			// Unlike Rotate, Reset sets the existing matrices to identity in place.
			m_rotateMatrix.SetIdentity();
			m_translateMatrix.SetIdentity();
			OnChange();
		}

		public void CopyTo(ModelView dest)
		{
			dest.m_angleX = m_angleX;
			dest.m_angleY = m_angleY;
			dest.m_angleZ = m_angleZ;
			m_rotateMatrix.CopyTo(dest.m_rotateMatrix);
			m_translateMatrix.CopyTo(dest.m_translateMatrix);
			// Change is raised on dest only. This instance raises nothing.
			dest.OnChange();
		}

		private void UpdateRotateMatrix()
		{
			// The product is Rz * Ry * Rx, so the X rotation is applied to a point first and the Z
			// rotation last.
			m_rotateMatrix = AffineMatrix.GetRotateMatrix(Axis.Z, m_angleZ) * AffineMatrix.GetRotateMatrix(Axis.Y, m_angleY) * AffineMatrix.GetRotateMatrix(Axis.X, m_angleX);
		}

		private void OnChange()
		{
			Change?.Invoke(this, EventArgs.Empty);
		}
	}
}
