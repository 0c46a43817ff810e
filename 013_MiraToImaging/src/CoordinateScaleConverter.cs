/*
 * Maps points linearly from a source rectangle onto a destination rectangle, with X and Y scaled
 * on their own. Every public overload funnels into the private ConvertD(double, double). The
 * overloads that return integer points round each coordinate with NumUtil.HalfAdjust before the
 * int cast. The ConvertD overloads return the unrounded doubles. The four corner values are fixed
 * at construction, so one instance always applies the same mapping.
 */
using System;
using System.Drawing;
using MiraTo.D2Figure;

namespace MiraTo.Imaging
{
	public class CoordinateScaleConverter
	{
		private VsPointD m_srcMin;
		private VsPointD m_srcMax;
		private VsPointD m_destMin;
		private VsPointD m_destMax;

		public CoordinateScaleConverter(
			double srcXMin,
			double srcXMax,
			double srcYMin,
			double srcYMax,
			double destXMin,
			double destXMax,
			double destYMin,
			double destYMax)
		{
			m_srcMin.X = srcXMin;
			m_srcMin.Y = srcYMin;
			m_srcMax.X = srcXMax;
			m_srcMax.Y = srcYMax;
			m_destMin.X = destXMin;
			m_destMin.Y = destYMin;
			m_destMax.X = destXMax;
			m_destMax.Y = destYMax;
		}

		public CoordinateScaleConverter(
			VsPointD srcMin,
			VsPointD srcMax,
			VsPointD destMin,
			VsPointD destMax)
		{
			m_srcMin = srcMin;
			m_srcMax = srcMax;
			m_destMin = destMin;
			m_destMax = destMax;
		}

		/// <summary>
		/// Returns integer coordinates, so sub-pixel results are lost here. Use ConvertD to keep
		/// them.
		/// </summary>
		public System.Drawing.Point Convert(System.Drawing.Point src)
		{
			VsPointD temp = ConvertD(
				(double)src.X,
				(double)src.Y
				);

			return new System.Drawing.Point(
				(int)NumUtil.HalfAdjust(temp.X),
				(int)NumUtil.HalfAdjust(temp.Y)
				);
		}

		public D2Point Convert(D2Point src)
		{
			VsPointD temp = ConvertD(
				(double)src.X,
				(double)src.Y
				);

			return new D2Point(
				(int)NumUtil.HalfAdjust(temp.X),
				(int)NumUtil.HalfAdjust(temp.Y)
				);
		}

		public System.Drawing.Point Convert(VsPointD src)
		{
			VsPointD temp = ConvertD(src.X, src.Y);

			return new System.Drawing.Point(
				(int)NumUtil.HalfAdjust(temp.X),
				(int)NumUtil.HalfAdjust(temp.Y));
		}

		public VsPointD ConvertD(System.Drawing.Point src)
		{
			return ConvertD((double)src.X, (double)src.Y);
		}

		public VsPointD ConvertD(VsPointD src)
		{
			return ConvertD(src.X, src.Y);
		}

		/// <summary>
		/// Each call recomputes the scale as destination span over source span. Example: source X
		/// 0..100 onto destination X 0..500 gives scaleX 5, so x = 20 maps to (20 - 0) * 5 + 0 =
		/// 100. If the destination minimum is larger than its maximum, the axis is flipped. A zero
		/// source span divides by zero in double arithmetic and yields infinity or NaN rather than
		/// an exception.
		/// </summary>
		private VsPointD ConvertD(double x, double y)
		{
			double scaleX = (m_destMax.X - m_destMin.X) / (m_srcMax.X - m_srcMin.X);
			double scaleY = (m_destMax.Y - m_destMin.Y) / (m_srcMax.Y - m_srcMin.Y);

			VsPointD ret;

			ret.X = (x - m_srcMin.X) * scaleX + m_destMin.X;
			ret.Y = (y - m_srcMin.Y) * scaleY + m_destMin.Y;

			return ret;
		}
	}
}
